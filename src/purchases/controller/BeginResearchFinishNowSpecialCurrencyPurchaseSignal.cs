/*
 * Signal carrying ResearchType and target ID into the special-currency research finish-now
 * purchase.
 */
using jalnemex.strategy.entity.laboratory;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginResearchFinishNowSpecialCurrencyPurchaseSignal : strange.extensions.signal.impl.Signal<ResearchType, int>
    {
    }
}
