/*
 * Signal carrying a ResearchType and an int for a research purchase.
 */
using jalnemex.strategy.entity.laboratory;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class ResearchPurchaseConfirmedSignal : Signal<ResearchType, int>
    {
    }
}
