/*
 * Signal carrying an IRefundable, such as a Refund, the type RefundPurchaseCommand injects.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class RefundPurchaseSignal : Signal<IRefundable>
    {
   
    }
}
