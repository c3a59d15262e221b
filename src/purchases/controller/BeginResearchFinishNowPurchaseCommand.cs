/*
 * Relays a research finish-now purchase identified by a ResearchType and an int target ID.
 * Confirmed sends both values, in that order, on the confirmed signal, and
 * BeginSpecialCurrencyPurchase sends the same pair to start the special-currency path.
 */
using jalnemex.strategy.entity.laboratory;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginResearchFinishNowPurchaseCommand : BeginPurchaseCommand
    {
        [Inject]
        public ResearchType ResearchType { get; set; }

        [Inject]
        public int TargetID { get; set; }

        [Inject]
        public ResearchFinishNowPuchaseConfirmedSignal ResearchFinishNowPuchaseConfirmedSignal { get; set; }

        [Inject]
        public BeginResearchFinishNowSpecialCurrencyPurchaseSignal BeginResearchFinishNowSpecialCurrencyPurchaseSignal { get; set; }

        public override void Confirmed()
        {
            ResearchFinishNowPuchaseConfirmedSignal.Dispatch(ResearchType, TargetID);
        }

        public override void BeginSpecialCurrencyPurchase()
        {
            BeginResearchFinishNowSpecialCurrencyPurchaseSignal.Dispatch(ResearchType, TargetID);
        }
    }
}
