/*
 * Signal carrying a ResearchType and an int for finishing research now.
 */
using jalnemex.strategy.entity.laboratory;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class ResearchFinishNowPuchaseConfirmedSignal : Signal<ResearchType, int>
    {
    }
}
