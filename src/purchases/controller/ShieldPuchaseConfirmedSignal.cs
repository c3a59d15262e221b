/*
 * Signal carrying the ShieldType that was bought.
 */
using jalnemex.strategy.shield;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class ShieldPuchaseConfirmedSignal : Signal<ShieldType>
    {
    }
}
