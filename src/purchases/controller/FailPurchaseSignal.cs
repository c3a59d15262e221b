/*
 * Parameterless signal PurchaseController dispatches from FailedSpecial when a special-currency
 * purchase fails.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.purchases.controller
{
    public class FailPurchaseSignal : Signal
    {


    }
}
