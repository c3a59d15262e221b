/*
 * Finishes an entity's first builder contract either directly or through a ruby purchase,
 * depending on how the remaining time compares with the VIP free-finish window.
 */
namespace jalnemex.strategy.entity.builder {

	using contracts.model;
	using currency;
	using services;
	using strange.extensions.command.impl;
	using strange.extensions.signal.impl;
	using telemetry;
	using vip;

	public class SpeedupEntityContractCommand : Command {
		[Inject]
		public int EntityID { get; set; }
		
		[Inject]
		public TimeConversionSetModel TimeConversionSetModel { get; set; }
		
		[Inject]
		public ContractService ContractService { get; set; }

		[Inject]
		public Telemetry Telemetry { get; set; }

		[Inject]
		public VipService VipService { get; set; }

		[Inject]
		public purchases.controller.PurchaseController PurchaseController { get; set; }

		[Inject]
		public purchases.controller.EntityFinishNowPuchaseConfirmedSignal EntityFinishNowPuchaseConfirmedSignal { get; set; }
		
		[Inject]
		public EntityService EntityService { get; set; }

		public override void Execute() {
			Contract contract = this.ContractService.GetFirstBuilderContractForEntity(this.EntityID);
			// Without a contract there is nothing to speed up, so the command ends quietly.
			if (contract == null) {
				return;
			}
			float timeLeft = this.ContractService.TimeLeftSeconds(contract);
			// Beyond the window, the remaining time is priced in rubies and a purchase is raised
			// whose confirmation signal carries the entity ID; with a 300 s window, 1000 s left
			// lands here. Telemetry records the entity type, the whole seconds left and the ruby
			// amount as soon as the purchase is requested.
			if (timeLeft > 0 && timeLeft > VipService.GetFreeFinishSeconds()) {
				int currencyAmount = this.TimeConversionSetModel.GetCurrencyAmountFromTimeInSeconds(timeLeft);
				Purchase purchase = new Purchase(currency.CurrencyType.Ruby, currencyAmount, this.EntityFinishNowPuchaseConfirmedSignal,
					this.EntityID);
				this.PurchaseController.Purchase(purchase);
				EntityType type = EntityService.GetType(this.EntityID);
				Telemetry.EventGemsSpeedup(type, (int)timeLeft, currencyAmount);
			} else if (timeLeft <= VipService.GetFreeFinishSeconds()) {
				this.ContractService.SpeedUpContract(this.EntityID);
			}
		}
	}
}
