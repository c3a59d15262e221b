/*
 * Special-currency side of research purchases. After confirmation it dispatches ResearchType and
 * the int held in EntityID, which sits in the same argument position as TargetID in the regular
 * command.
 */
using jalnemex.strategy.entity.laboratory;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginResearchSpecialCurrencyPurchaseCommand : BeginSpecialCurrencyPurchaseCommand
    {
        [Inject]
        public ResearchType ResearchType { get; set; }

        [Inject]
        public int EntityID { get; set; }

        [Inject]
        public ResearchPurchaseConfirmedSignal ResearchPurchaseConfirmedSignal { get; set; }

        public override void Confirmed()
        {
            ResearchPurchaseConfirmedSignal.Dispatch(ResearchType, EntityID);
        }
    }
}
