/*
 * Signal type carrying the ShieldStateType just entered.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.shield
{
    public class ShieldEnteredStateSignal : Signal<ShieldStateType>
    {
    }
}
