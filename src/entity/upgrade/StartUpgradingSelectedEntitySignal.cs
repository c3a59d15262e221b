/*
 * Signal with no payload; dispatching it only marks that the event happened.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.upgrade
{
    public class StartUpgradingSelectedEntitySignal : Signal
    {
    }
}
