/*
 * Special-currency side of research finish-now purchases. After confirmation it sends the injected
 * ResearchType and target ID, in that order, on the same confirmed signal.
 */
using jalnemex.strategy.entity.laboratory;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginResearchFinishNowSpecialCurrencyPurchaseCommand : BeginSpecialCurrencyPurchaseCommand
    {
        [Inject]
        public ResearchType ResearchType { get; set; }

        [Inject]
        public int TargetID { get; set; }

        [Inject]
        public ResearchFinishNowPuchaseConfirmedSignal ResearchFinishNowPuchaseConfirmedSignal { get; set; }

        public override void Confirmed()
        {
            ResearchFinishNowPuchaseConfirmedSignal.Dispatch(ResearchType, TargetID);
        }
    }
}
