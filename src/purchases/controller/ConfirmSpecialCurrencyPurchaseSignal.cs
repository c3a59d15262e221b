/*
 * Parameterless signal for confirming a special-currency purchase; it carries no data.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class ConfirmSpecialCurrencyPurchaseSignal : Signal
    {

    }
}
