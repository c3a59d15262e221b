/*
 * Signal type carrying the ShieldStateType just left.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.shield
{
    public class ShieldExitedStateSignal : Signal<ShieldStateType>
    {
    }
}
