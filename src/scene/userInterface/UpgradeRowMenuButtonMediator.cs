/*
 * Drives the row upgrade button for a multi-selection. A single selection hides it. A
 * multi-selection, or a later wall row selection, fills it from the selected levels when every
 * selected entity is a wall, and hides it when all of them are at max level.
 */
namespace jalnemex.strategy.scene.userInterface
{
	using jalnemex.strategy.currency;
	using jalnemex.strategy.entity;
	using jalnemex.strategy.entity.upgrade;
	using jalnemex.strategy.entity.wall;
	using strange.extensions.mediation.impl;

	public class UpgradeRowMenuButtonMediator : Mediator
	{
		[Inject]
		public UpgradeRowMenuButtonView View { get; set; }

		[Inject]
		public WallRowSelectedSignal WallRowSelectedSignal { get; set; }

		[Inject]
		public EntityService EntityService { get; set; }

		[Inject]
		public EntityUpgradeService EntityUpgradeService { get; set; }

		[Inject]
		public CurrencySetModel CurrencySetModel { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();

			WallRowSelectedSignal.AddListener(HandleWallRowSelectedSignal);

			if (!EntityService.IsMultiSelected())
			{
				View.Hide();
			}
			else
			{
				// Only a multi-selection fills the view on register.
				InitializeView();
			}
		}

		public override void OnRemove()
		{
			base.OnRemove();

			WallRowSelectedSignal.RemoveListener(HandleWallRowSelectedSignal);
		}

		private void InitializeView()
		{
			// A selection containing anything other than walls leaves the view as it was.
			if (EntityService.AreAllSelectedOfType(EntityType.Wall))
			{
				CurrencyType type = EntityUpgradeService.GetCurrencyType(EntityType.Wall);
				int amount = CurrencySetModel.GetCurrencyAmount(type);
				var levels = EntityService.GetSelectedLevels();
				// The price and the max-level check are both computed from the same list of
				// selected levels.
				int upgradePrice = EntityUpgradeService.GetUpgradePrice(EntityType.Wall, levels);
				bool maxLevelReached = EntityUpgradeService.AreAllMaxLevel(EntityType.Wall, levels);

				View.SetCurrencyIcon(CurrencySetModel.GetIcon(type, false));
				View.SetPrice(upgradePrice);
				View.SetCanAfford(amount >= upgradePrice);
				// Set last, so a row that is all at max level ends up hidden even after Show.
				View.SetMaxLevelReached(maxLevelReached);
			}
		}

		private void HandleWallRowSelectedSignal()
		{
			// Show runs before InitializeView so that its max-level check can still hide the
			// button; in the reverse order, Show would make a fully upgraded row visible.
			View.Show();
			InitializeView();
		}
	}
}
