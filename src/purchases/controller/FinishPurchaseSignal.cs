/*
 * Parameterless signal named for finishing a purchase; it carries no data.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class FinishPurchaseSignal : Signal
    {
    }
}
