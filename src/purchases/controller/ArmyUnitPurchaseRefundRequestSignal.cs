using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    //----------------------------------------------------------------------
    // Entity purchase refund request signal.
    //----------------------------------------------------------------------
    public class ArmyUnitPurchaseRefundRequestSignal : Signal<int>
    {

    }
}
