/*
 * Prepares the single-entity upgrade button on register. It takes the upgrade config of the
 * selected entity's type and shows the currency icon, the reduced cost of the next level, its
 * affordability and the label. The button is hidden at max level, for a multi-selection, and when
 * a wall row is selected.
 */
namespace jalnemex.strategy.scene.userInterface
{
	using jalnemex.core.collections;
	using jalnemex.strategy.currency;
	using jalnemex.strategy.entity;
	using jalnemex.strategy.entity.laboratory;
	using jalnemex.strategy.entity.upgrade;
	using jalnemex.strategy.entity.wall;
	using jalnemex.strategy.localization;
	using strange.extensions.mediation.impl;
	using UnityEngine;

	public class UpgradeMenuButtonMediator : Mediator
	{

		[Inject]
		public UpgradeMenuButtonView View { get; set; }

		[Inject]
		public EntityService EntityService { get; set; }

		[Inject]
		public EntityUpgradeService EntityUpgradeService { get; set; }

		[Inject]
		public CurrencySetModel CurrencySetModel { get; set; }

		[Inject]
		public ResearchService ResearchService { get; set; }

		[Inject]
		public LocalizationModel LocalizationModel { get; set; }

		[Inject]
		public WallRowSelectedSignal WallRowSelectedSignal { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();

			EntityMutableModel selected = EntityService.GetSelectedInstance();

			if (selected != null)
			{
				int currentLevel = selected.Level;
				var upgradeDescrption = EntityUpgradeService.GetUpgradeConfigEntry(selected.Type);
				int hardCurrencyAmount = CurrencySetModel.GetCurrencyAmount(upgradeDescrption.CurrencyType);
				// The displayed cost is the base price of the next level after research
				// reductions. The affordability check uses this same reduced cost.
				int upgradeCost = ResearchService.GetReducedBuildingCost(upgradeDescrption.Price.TryGet(currentLevel + 1));
				bool maxLevelReached = upgradeDescrption.IsMaxLevelReached(currentLevel);

				View.SetUpgradeCurrencyIcon(CurrencySetModel.GetIcon(upgradeDescrption.CurrencyType, false));
				View.SetUpgradePrice(upgradeCost);
				// Run before the multi-select check, because at a level below max this call
				// reactivates the object and would undo an earlier Hide.
				View.SetLevelMaxReached(maxLevelReached);
				View.SetUpgradePriceCanAfford(hardCurrencyAmount >= upgradeCost);
				View.SetActionText(LocalizationModel.GetLocalizedValue(LocalizationTermType.Upgrade));
			}

			// With no selection the view keeps its layout values and only this check and the
			// subscription run.
			if (EntityService.IsMultiSelected())
			{
				View.Hide();
			}

			WallRowSelectedSignal.AddListener(HandleWallRowSelectedSignal);
		}

		public override void OnRemove()
		{
			base.OnRemove();

			WallRowSelectedSignal.RemoveListener(HandleWallRowSelectedSignal);
		}

		private void HandleWallRowSelectedSignal()
		{
			View.Hide();
		}
	}
}
