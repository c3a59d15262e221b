using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    //----------------------------------------------------------------------
    // Entity purchase confirmed signal.
    //----------------------------------------------------------------------
    public class ArmyUnitPurchaseConfirmedSignal : Signal<List<int>>
    {
    }
}
