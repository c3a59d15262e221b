/*
 * Signal carrying the VipPointType that was bought.
 */
using jalnemex.strategy.vip;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class VipPointPuchaseConfirmedSignal : Signal<VipPointType>
    {
    }
}
