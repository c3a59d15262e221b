/*
 * Signal carrying a research type and a target entity ID.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.laboratory
{
    public class ConfirmResearchPurchaseSignal : Signal<ResearchType, int>
    {
    }
}
