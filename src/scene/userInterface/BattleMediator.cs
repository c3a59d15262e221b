/*
 * Connects the battle screen view to the battle-site state machine and the matchmaking purchase
 * flow. OnRegister configures timers and the search cost, subscribes every handler, and only then
 * dispatches PrepareBattleSignal, which its own handler turns into a ToLoading transition. When
 * BattleLoadedSignal arrives, the view is filled from BattleModel and the site moves to
 * Preparation. From Preparation, "search next" starts a purchase whose confirmation dispatches
 * PrepareBattleSignal again, looping back to loading. A running-out timer requests ToNext, and the
 * cancel buttons return to the home site.
 */
using jalnemex.strategy.army.controller;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity.loot;
using jalnemex.strategy.http;
using jalnemex.strategy.league;
using jalnemex.strategy.multiplayer;
using jalnemex.strategy.purchases.controller;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.shield;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
	public class BattleMediator : strange.extensions.mediation.impl.Mediator
	{
		[Inject] public BattleView View { get; set; }
		[Inject] public strategy.config.Config Config { get; set; }
		[Inject] public BattleSiteStateModel BattleSiteStateModel { get; set; }
		[Inject] public EntityLootService EntityLootService { get; set; }
		[Inject] public ExecuteBattleSiteStateTransitionSignal ExecuteBattleSiteStateTransitionSignal { get; set; }
		[Inject] public PrepareBattleSignal PrepareBattleSignal { get; set; }
		[Inject] public EndBattleSearchSignal EndBattleSearchSignal { get; set; }
		[Inject] public LoadHomeSiteSignal LoadHomeSiteSignal { get; set; }
		[Inject] public DestroyedBuildingPercentageChangedSignal DestroyedBuildingPercentageChangedSignal { get; set; }
		[Inject] public BattleSiteEnteredStateSignal BattleSiteEnteredStateSignal { get; set; }
		[Inject] public BattleStarCountChangedSignal BattleStarCountChangedSignal { get; set; }
		[Inject] public EarnedLootAmountChangedSignal EarnedLootAmountChangedSignal { get; set; }
		[Inject] public BattleLoadedSignal BattleLoadedSignal { get; set; }
		[Inject] public BattleModel BattleModel { get; set; }
		[Inject] public MatchMakingModel MatchMakingModel { get; set; }
		[Inject] public CurrencySetModel CurrencySetModel { get; set; }
		[Inject] public DecreaseShieldDurationSignal DecreaseShieldDurationSignal { get; set; }
		[Inject] public CancelHttpGetBattleSiteSignal CancelHttpGetBattleSiteSignal { get; set; }
		[Inject] public UnitCountUpdatedSignal UnitCountUpdatedSignal { get; set; }
		[Inject] public LeagueModel LeagueModel { get; set; }
		[Inject] public CloseScreenLoadingWithDelaySignal CloseScreenLoadingWithDelaySignal { get; set; }
		[Inject] public strategy.entity.laboratory.ResearchService ResearchService { get; set; }
		[Inject] public CostService CostService { get; set; }
		[Inject] public PurchaseController PurchaseController { get; set; }
		[Inject] public MatchPuchaseConfirmedSignal MatchPuchaseConfirmedSignal { get; set; }
		[Inject] public CameraModel CameraModel { get; set; }
		[Inject] public SiteLoadingFinishedSignal SiteLoadingFinishedSignal { get; set; }
		[Inject] public BattleCameraController BattleCameraController { get; set; }
		[Inject] public CameraPinchedSignal CameraPinchedSignal { get; set; }
		[Inject] public UIControllerNew UIController { get; set; }

		public override void OnRegister()
		{
			View.TimerRanOut += HandleTimerRanOut;
			View.MaxBattleTime = Config.General.MaxBattleTime;
			// The preparation limit shown in the view is the configured value as returned by
			// ResearchService.GetIncreasedPreparationTime, not the raw config value.
			View.MaxPreparationTime = ResearchService.GetIncreasedPreparationTime(Config.General.MaxBattlePreparationTime);
			var matchInfo = MatchMakingModel.CurrentMatchDescriptions;
			// The cost shown on the search button is the reduced matchmaking cost, the same amount
			// OnSearchNextClicked later charges.
			View.SetSearchNextMatchCost(CostService.GetReducedMatchmakingCost(matchInfo.Price), CurrencySetModel.GetIcon(matchInfo.CurrencyType, false));
			SiteLoadingFinishedSignal.AddListener(HandleLoadingFinished);
			View.EndBattleButton.onClick.AddListener(OnEndBattleClicked);
			View.CancelBattleButton.onClick.AddListener(OnCancelBattleClicked);
			View.SearchNextButton.onClick.AddListener(OnSearchNextClicked);
			View.CancelLoadingButton.onClick.AddListener(OnCancelLoadingClicked);
			PrepareBattleSignal.AddListener(HandleStartBattleSearch);
			EndBattleSearchSignal.AddListener(HandleEndBattleSearch);
			MatchPuchaseConfirmedSignal.AddListener(HandleMatchPuchaseConfirmedSignal);
			DestroyedBuildingPercentageChangedSignal.AddListener(HandleDestroyedBuildingPercentageChangedSignal);
			BattleSiteEnteredStateSignal.AddListener(HandleBattleSiteEnteredStateSignal);
			BattleStarCountChangedSignal.AddListener(HandleBattleStarCountChangedSignal);
			EarnedLootAmountChangedSignal.AddListener(HandleEarnedLootAmountChangedSignal);
			BattleLoadedSignal.AddListener(HandleLoadedBattle);
			// AddOnce means the hint is hidden on the first unit count update only; later updates
			// do not call this handler.
			UnitCountUpdatedSignal.AddOnce(HandleUnitCountUpdatedSignal);
			// Dispatched last so every listener above, including HandleStartBattleSearch, is
			// already attached; dispatching earlier would skip the ToLoading transition.
			PrepareBattleSignal.Dispatch();
		}

		public override void OnRemove()
		{
			SiteLoadingFinishedSignal.RemoveListener(HandleLoadingFinished);
			View.EndBattleButton.onClick.RemoveListener(OnEndBattleClicked);
			View.CancelBattleButton.onClick.RemoveListener(OnCancelBattleClicked);
			View.SearchNextButton.onClick.RemoveListener(OnSearchNextClicked);
			View.CancelLoadingButton.onClick.RemoveListener(OnCancelLoadingClicked);
			PrepareBattleSignal.RemoveListener(HandleStartBattleSearch);
			EndBattleSearchSignal.RemoveListener(HandleEndBattleSearch);
			MatchPuchaseConfirmedSignal.RemoveListener(HandleMatchPuchaseConfirmedSignal);
			View.TimerRanOut -= HandleTimerRanOut;
			BattleLoadedSignal.RemoveListener(HandleLoadedBattle);
			DestroyedBuildingPercentageChangedSignal.RemoveListener(HandleDestroyedBuildingPercentageChangedSignal);
			BattleSiteEnteredStateSignal.RemoveListener(HandleBattleSiteEnteredStateSignal);
			BattleStarCountChangedSignal.RemoveListener(HandleBattleStarCountChangedSignal);
			UnitCountUpdatedSignal.RemoveListener(HandleUnitCountUpdatedSignal);
			EarnedLootAmountChangedSignal.RemoveListener(HandleEarnedLootAmountChangedSignal);
		}

		private void HandleEarnedLootAmountChangedSignal(CurrencyType currencyType)
		{
			// Shows what is still left to loot for the changed currency, not what has been earned.
			View.SetRemainingLoot(EntityLootService.GetTotalRemainingLoot(currencyType), currencyType);
		}

		private void HandleLoadingFinished()
		{
			BattleCameraController.ZoomInBase();
		}

		private void HandleDestroyedBuildingPercentageChangedSignal(float destroyedBuildingPercentage)
		{
			View.SetOverallDamage(destroyedBuildingPercentage);
		}

		private void HandleStartBattleSearch()
		{
			ExecuteBattleSiteStateTransitionSignal.Dispatch(BattleSiteCommandType.ToLoading);
		}

		private void HandleUnitCountUpdatedSignal()
		{
			View.SetHintVisibility(false);
		}

		private void HandleEndBattleSearch()
		{
			ExecuteBattleSiteStateTransitionSignal.Dispatch(BattleSiteCommandType.ToPreparation);
		}

		private void OnEndBattleClicked()
		{
			UIController.Show(UserInterfaceStateType.Surrender);
		}

		private void OnCancelBattleClicked()
		{
			BattleCameraController.ZoomOutBase();
			LoadHomeSiteSignal.Dispatch();
		}

		private void OnCancelLoadingClicked()
		{
			// The pending battle-site request is cancelled before going home, so a late response
			// is not handled on the home site.
			CancelHttpGetBattleSiteSignal.Dispatch();
			LoadHomeSiteSignal.Dispatch();
		}

		private void HandleTimerRanOut()
		{
			ExecuteBattleSiteStateTransitionSignal.Dispatch(BattleSiteCommandType.ToNext);
		}

		private void HandleMatchPuchaseConfirmedSignal()
		{
			// Zooms out before preparing the next match, mirroring the zoom in done when site
			// loading finishes.
			BattleCameraController.ZoomOutBase();
			PrepareBattleSignal.Dispatch();
		}
		
		private void onVirtualUpdate(float value)
		{
			CameraPinchedSignal.Dispatch(value);
		}

		private void OnSearchNextClicked()
		{
			// Search next only acts during Preparation; clicks in any other state are ignored.
			if (BattleSiteStateModel.State == BattleSiteStateType.Preparation)
			{
				var matchInfo = MatchMakingModel.CurrentMatchDescriptions;
				// The purchase carries MatchPuchaseConfirmedSignal, which this mediator handles by
				// dispatching PrepareBattleSignal again.
				var purchase = new Purchase(matchInfo.CurrencyType, CostService.GetReducedMatchmakingCost(matchInfo.Price), MatchPuchaseConfirmedSignal);
				PurchaseController.Purchase(purchase);
			}
		}

		private void HandleBattleSiteEnteredStateSignal(BattleSiteStateType state)
		{
			// The loading screen is closed only when the site enters Preparation and
			// BattleModel.LoadCount is above zero.
			if (BattleModel.LoadCount > 0 && state == BattleSiteStateType.Preparation)
			{
				CloseScreenLoadingWithDelaySignal.Dispatch();
			}

			var matchInfo = MatchMakingModel.CurrentMatchDescriptions;
			var baseResourceAmount = BattleModel.BaseResources[matchInfo.CurrencyType];
			// The second argument compares the base resource amount against the unreduced
			// matchInfo.Price; for example, with Price 100, a reduced cost of 80 and 90 in base
			// resources, it is false.
			View.UpdateState(state, (baseResourceAmount >= matchInfo.Price));

			// Entering the Battle state shortens the shield duration through
			// DecreaseShieldDurationSignal.
			if (state == BattleSiteStateType.Battle)
			{
				DecreaseShieldDurationSignal.Dispatch();
			}
		}

		private void HandleBattleStarCountChangedSignal(int starCount)
		{
			// Once at least one star is earned the button reads "End Battle"; nothing in this
			// class sets the text back.
			if (starCount > 0)
			{
				View.SetEndButtonText("End Battle");
			}
		}

		private void HandleLoadedBattle()
		{
			View.Initialize(BattleModel);
			View.SetVictoryCupValue(BattleModel.CupMaximum);
			View.SetDefeatCupValue(BattleModel.CupPenalty);
			// Both currencies start from the full loot totals; later updates come through
			// HandleEarnedLootAmountChangedSignal with remaining amounts.
			View.SetRemainingLoot(EntityLootService.GetTotalLoot(CurrencyType.Water), CurrencyType.Water);
			View.SetRemainingLoot(EntityLootService.GetTotalLoot(CurrencyType.Gold), CurrencyType.Gold);
			// The badge always uses the icon of the league at LeagueType.Bronze, 3, whatever the
			// player's league.
			View.SetPlayerBadge(LeagueModel.GetLeague(LeagueAddress.Get(LeagueType.Bronze, 3)).IconPath);
			// Called directly after the view is filled, so the ToPreparation transition always
			// follows a loaded battle.
			HandleEndBattleSearch();
		}
	}
}
