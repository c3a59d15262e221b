/*
 * Prices the instant upgrade of the selected entity. The button is hidden when the entity is at
 * its config's UpgradeCount or at the level the upgrade service allows. Otherwise the reduced
 * building cost and reduced construction time of the next level are each converted to one
 * currency, summed and discounted.
 */
namespace jalnemex.strategy.scene.userInterface
{
	using jalnemex.core.collections;
	using jalnemex.strategy.entity;
	using jalnemex.strategy.entity.laboratory;
	using jalnemex.strategy.entity.upgrade;
	using jalnemex.strategy.localization;
	using strange.extensions.mediation.impl;
	using UnityEngine;

	public class UpgradeNowMenuButtonMediator : Mediator
	{
		[Inject]
		public UpgradeNowMenuButtonView View { get; set; }

		[Inject]
		public EntityService EntityService { get; set; }
		
		[Inject]
		public ResearchService ResearchService { get; set; }

		[Inject]
		public EntityUpgradeService EntityUpgradeService { get; set; }
		
		[Inject]
		public PurchaseModel PurchaseModel { get; set; }

		[Inject]
		public TimeConversionSetModel TimeConversionSetModel { get; set; }

		[Inject]
		public LocalizationModel LocalizationModel { get; set; }
		

		public override void OnRegister()
		{
			base.OnRegister();

			EntityMutableModel selected = EntityService.GetSelectedInstance();
			int currentLevel = selected.Level;
			var upgradeDescrption = EntityUpgradeService.GetUpgradeConfigEntry(selected.Type);
			int maxEntityLevel = upgradeDescrption.UpgradeCount;
			// Clamped so that an entity at UpgradeCount 10 gets nextLevel 10, not 11.
			int nextLevel = Mathf.Min(selected.Level + 1, maxEntityLevel);
			
			bool maxLevelReached = false;

			int maxAvailableLevel = EntityUpgradeService.GetMaxAllowedLevel(selected.Type);
			// For example, a max allowed level of 4 and an entity at level 4 gives false, so the
			// button is hidden.
			bool upgradeAvailable = selected.Level < maxAvailableLevel;

			maxLevelReached = !upgradeAvailable;

			// currentLevel equals nextLevel only when the entity is already at UpgradeCount.
			bool buttonVisible = currentLevel != nextLevel && !maxLevelReached;
			View.SetButtonVisible(buttonVisible);
			// A hidden button has no next level to price.
			if (!buttonVisible)
				return;

			int upgradeCost = ResearchService.GetReducedBuildingCost(upgradeDescrption.Price.TryGet(selected.Level + 1));
			float upgradeTime = ResearchService.GetReducedConstructionTime(upgradeDescrption.GetUpgradeTimeInSeconds(selected.Level + 1));
			// The building cost, converted from the upgrade's own currency, is added to the time
			// cost below.
			int costBuilding = PurchaseModel.GetCost(upgradeDescrption.CurrencyType, upgradeCost);
			int costTime = TimeConversionSetModel.GetCurrencyAmountFromTimeInSeconds(upgradeTime);
			int costTotal = costTime + costBuilding;
			// Rounded up after the discount: a 65 total with discount 0.15 gives 55.25, shown as
			// 56.
			View.SetPrice(Mathf.CeilToInt(costTotal * (1f - upgradeDescrption.InstantDiscount)));
		}

		public override void OnRemove()
		{
			base.OnRemove();
		}
	}
}
