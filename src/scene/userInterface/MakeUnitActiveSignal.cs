/*
 * Signal with no payload and no members of its own.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class MakeUnitActiveSignal : Signal
    {
    }
}
