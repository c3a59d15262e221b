/*
 * Relays an instant research upgrade identified by a ResearchType and an int target ID. Confirmed
 * sends both values, in that order, on the confirmed signal, and BeginSpecialCurrencyPurchase
 * sends the same pair to start the special-currency path.
 */
using jalnemex.strategy.entity.laboratory;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginInstantResearchUpgradePurchaseCommand : BeginPurchaseCommand
    {
        [Inject]
        public ResearchType ResearchType { get; set; }

        [Inject]
        public int TargetID { get; set; }

        [Inject]
        public InstantResearchUpgradePuchaseConfirmedSignal InstantResearchUpgradePuchaseConfirmedSignal { get; set; }

        [Inject]
        public BeginInstantResearchUpgradeSpecialCurrencyPurchaseSignal BeginInstantResearchUpgradeSpecialCurrencyPurchaseSignal { get; set; }

        public override void Confirmed()
        {
            InstantResearchUpgradePuchaseConfirmedSignal.Dispatch(ResearchType, TargetID);
        }

        public override void BeginSpecialCurrencyPurchase()
        {
            BeginInstantResearchUpgradeSpecialCurrencyPurchaseSignal.Dispatch(ResearchType, TargetID);
        }
    }
}
