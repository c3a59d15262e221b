/*
 * Prices the selected entity and hands a purchase to the purchase controller. The purchase carries
 * the construction-confirmed signal and the entity ID for completion. Builders' docks are priced
 * by how many exist. Other types use their construction entry, lowered by the cost service.
 */
using jalnemex.core.persistance;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.builder;
using jalnemex.strategy.entity.construction;
using jalnemex.strategy.purchases.controller;
using jalnemex.strategy.scene.homesite;

namespace jalnemex.strategy.scene.homesite
{
	public class ConfirmSelectedEntityPurchaseCommand : strange.extensions.command.impl.Command
	{
		[Inject]
		public EntityService EntityService { get; set; }

		[Inject]
		public PurchaseController PurchaseController { get; set; }

		[Inject]
		public EntityConstructionPuchaseConfirmedSignal EntityConstructionPuchaseConfirmedSignal { get; set; }

		[Inject]
		public CostService CostService { get; set; }

		[Inject]
		public GameConfigs GameConfigs { get; set; }

		public override void Execute()
		{
			EntityMutableModel selectedInstance = EntityService.GetSelectedInstance();
			if (selectedInstance == null)
			{
				// Marks the command failed; no purchase is created without a selection.
				Fail();
				return;
			}
			CurrencyType currencyType = CurrencyType.None;
			int price = 0;
			if (selectedInstance.Type == EntityType.BuildersDock)
			{
				int entityInstanceCount = EntityService.GetEntityInstanceCount(selectedInstance.Type);
				// The builder entry is indexed by count minus one; with 3 docks counted, entry 2
				// is used.
				BuilderConfigEntry builderConfigEntry = GameConfigs.Get<BuilderConfigEntry>(entityInstanceCount - 1);
				currencyType = builderConfigEntry.CurrencyType;
				price = builderConfigEntry.Price;
			}
			else
			{
				ConstructionConfigEntry constructionConfigEntry = GameConfigs.Get<ConstructionConfigEntry>(selectedInstance.Type);
				int constructionPrice = constructionConfigEntry.Price;
				currencyType = constructionConfigEntry.CurrencyType;
				// Only construction prices go through the reduction; the dock price is used as
				// configured.
				price = CostService.GetReducedBuildingCost(constructionPrice);
			}
			Purchase purchase = new Purchase(currencyType, price, EntityConstructionPuchaseConfirmedSignal, selectedInstance.ID);
			PurchaseController.Purchase(purchase);
		}
	}
}
