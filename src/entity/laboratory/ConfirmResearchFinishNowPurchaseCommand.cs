/*
 * Finishes the running research early. If the time left fits within the VIP free-finish allowance,
 * the confirmed signal is dispatched at once. Otherwise a Ruby purchase, priced from the seconds
 * left, is handed to the PurchaseController with that signal and its arguments. Nothing happens
 * when no research is running.
 */
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.currency;
using jalnemex.strategy.purchases.controller;
using jalnemex.strategy.services;
using jalnemex.strategy.telemetry;
using jalnemex.strategy.vip;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.laboratory
{
    public class ConfirmResearchFinishNowPurchaseCommand : Command
    {
        [Inject]
        public EntityService EntityService { get; set; }
        [Inject]
        public ResearchService ResearchService { get; set; }
        [Inject]
        public TimeConversionSetModel TimeConversionSetModel { get; set; }
        [Inject]
        public ResearchFinishNowPuchaseConfirmedSignal ResearchFinishNowPuchaseConfirmedSignal { get; set; }
        [Inject]
        public PurchaseController PurchaseController { get; set; }
		[Inject]
		public VipService VipService { get; set; }
		[Inject]
		public Telemetry Telemetry { get; set; }
		[Inject]
		public ContractService ContractService { get; set; }

        public override void Execute()
        {
            var researchContract = ResearchService.GetCurrentResearch();
            if (researchContract != null)
            {
				var timeLeft = ContractService.TimeLeftSeconds(researchContract);
				var cost = TimeConversionSetModel.GetCurrencyAmountFromTimeInSeconds(timeLeft);
                // The contract's subtype is the research type. Together with the target entity ID,
                // it forms the signal's two arguments in both branches.
                var researchType = (ResearchType)researchContract.ContractSubType;
                var targetEntityId = researchContract.TargetEntity;

                // Equal counts as free: with 300 seconds left and a 300-second allowance, no
                // purchase or telemetry is made.
                if(timeLeft <= VipService.GetFreeFinishSeconds()) {
                    ResearchFinishNowPuchaseConfirmedSignal.Dispatch(researchType, targetEntityId);
                } else {

                    var purchase = new Purchase(
                        CurrencyType.Ruby,
                        cost,
                        ResearchFinishNowPuchaseConfirmedSignal,
                        new object[] { researchType, targetEntityId });

                    PurchaseController.Purchase(purchase);
                    // Telemetry is recorded as soon as the purchase is requested, with the time
                    // left truncated to whole seconds.
                    Telemetry.EventResearchGemsSpeedup((int)researchType, targetEntityId, (int)timeLeft, cost);
                }


                    
            }
        }
    }
}
