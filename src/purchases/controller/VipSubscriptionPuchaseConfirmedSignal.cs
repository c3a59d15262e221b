/*
 * Signal carrying the VipSubscriptionType that was bought.
 */
using jalnemex.strategy.vip;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class VipSubscriptionPuchaseConfirmedSignal : Signal<VipSubscriptionType>
    {
    }
}
