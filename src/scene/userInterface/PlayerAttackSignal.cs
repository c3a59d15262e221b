/*
 * Parameterless signal; listeners receive no data when it is dispatched.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class PlayerAttackSignal : Signal
    {
    }
}
