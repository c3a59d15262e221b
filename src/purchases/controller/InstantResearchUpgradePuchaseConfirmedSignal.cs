/*
 * Signal carrying a ResearchType and an int for an instant research upgrade.
 */
using jalnemex.strategy.entity.laboratory;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class InstantResearchUpgradePuchaseConfirmedSignal : Signal<ResearchType, int>
    {
    }
}
