/*
 * ConfirmPurchaseCommand dispatches it when no purchasable is selected; PurchaseController's
 * failure handlers listen to it.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.purchases.controller
{
    public class PurchaseFailedSignal : Signal
    {


    }
}
