/*
 * Relays a research purchase identified by a ResearchType and an int target ID. Confirmed sends
 * both values on the research confirmed signal, and BeginSpecialCurrencyPurchase sends the same
 * pair to start the special-currency path.
 */
using jalnemex.strategy.entity.laboratory;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginResearchPurchaseCommand : BeginPurchaseCommand
    {
        [Inject]
        public ResearchType ResearchType { get; set; }

        [Inject]
        public int TargetID { get; set; }

        [Inject]
        public ResearchPurchaseConfirmedSignal ResearchPurchaseConfirmedSignal { get; set; }

        [Inject]
        public BeginResearchSpecialCurrencyPurchaseSignal BeginResearchSpecialCurrencyPurchaseSignal { get; set; }

        public override void Confirmed()
        {
            ResearchPurchaseConfirmedSignal.Dispatch(ResearchType, TargetID);
        }

        public override void BeginSpecialCurrencyPurchase()
        {
            BeginResearchSpecialCurrencyPurchaseSignal.Dispatch(ResearchType, TargetID);
        }
    }
}
