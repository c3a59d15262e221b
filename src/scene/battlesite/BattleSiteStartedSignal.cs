/*
 * StrangeIoC signal with no payload, so bound commands get no arguments.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.battlesite
{
    public class BattleSiteStartedSignal : Signal
    {

    }
}
