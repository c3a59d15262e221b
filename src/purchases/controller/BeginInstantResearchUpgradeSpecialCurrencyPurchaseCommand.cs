/*
 * Special-currency side of instant research upgrades. After confirmation it sends the injected
 * ResearchType and target ID, in that order, on the same confirmed signal as the regular command.
 */
using jalnemex.strategy.entity.laboratory;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginInstantResearchUpgradeSpecialCurrencyPurchaseCommand : BeginSpecialCurrencyPurchaseCommand
    {
        [Inject]
        public ResearchType ResearchType { get; set; }

        [Inject]
        public int TargetID { get; set; }

        [Inject]
        public InstantResearchUpgradePuchaseConfirmedSignal InstantResearchUpgradePuchaseConfirmedSignal { get; set; }

        public override void Confirmed()
        {
            InstantResearchUpgradePuchaseConfirmedSignal.Dispatch(ResearchType, TargetID);
        }
    }
}
