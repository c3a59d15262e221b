/*
 * Links the single-player battle screen to the battle signals. It moves the battle site from
 * loading into preparation, and passes damage, stars, loot and state changes to the view. Its
 * buttons handle surrender and going back home. All listeners are added in OnRegister and removed
 * in OnRemove. Any loot update assumes HandleLoadedBattle has already initialized the view's loot
 * lookup.
 */
using DG.Tweening;
using jalnemex.core.extensions;
using jalnemex.strategy.army.controller;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity.loot;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.singlePlayerBattleSite;
using jalnemex.strategy.scene.homesite;

namespace jalnemex.strategy.scene.userInterface
{
    public class SinglePlayerBattleMediator : UIMediator
    {
        [Inject] public SinglePlayerBattleView View { get; set; }
        [Inject] public SinglePlayerBattleService SinglePlayerBattleService { get; set; }
        [Inject] public EntityLootService EntityLootService { get; set; }

        [Inject] public ExecuteBattleSiteStateTransitionSignal ExecuteBattleSiteStateTransitionSignal { get; set; }
        [Inject] public PrepareBattleSignal PrepareBattleSignal { get; set; }
        [Inject] public EndBattleSearchSignal EndBattleSearchSignal { get; set; }
        [Inject] public LoadHomeSiteSignal LoadHomeSiteSignal { get; set; }
        [Inject] public SiteLoadingFinishedSignal SiteLoadingFinishedSignal { get; set; }
        [Inject] public DestroyedBuildingPercentageChangedSignal DestroyedBuildingPercentageChangedSignal { get; set; }
        [Inject] public BattleSiteEnteredStateSignal BattleSiteEnteredStateSignal { get; set; }
        [Inject] public BattleStarCountChangedSignal BattleStarCountChangedSignal { get; set; }
        [Inject] public EarnedLootAmountChangedSignal EarnedLootAmountChangedSignal { get; set; }
        [Inject] public UnitCountUpdatedSignal UnitCountUpdatedSignal { get; set; }
        [Inject] public BattleLoadedSignal BattleLoadedSignal { get; set; }
        [Inject] public UIControllerNew UIController { get; set; }
        [Inject] public BattleCameraController BattleCameraController { get; set; }

        public override void OnRegister()
        {
            SiteLoadingFinishedSignal.AddListener(HandleLoadingFinished);
            View.EndBattleButton.onClick.AddListener(OnEndBattleClicked);
            View.CancelBattleButton.onClick.AddListener(OnCancelBattleClicked);
            PrepareBattleSignal.AddListener(HandleStartBattleSearch);
            EndBattleSearchSignal.AddListener(HandleEndBattleSearch);
            // Registered with AddOnce, so only the first unit count update hides the hint.
            UnitCountUpdatedSignal.AddOnce(HandleUnitCountUpdatedSignal);
            DestroyedBuildingPercentageChangedSignal.AddListener(HandleDestroyedBuildingPercentageChangedSignal);
            BattleSiteEnteredStateSignal.AddListener(HandleBattleSiteEnteredStateSignal);
            BattleStarCountChangedSignal.AddListener(HandleBattleStarCountChangedSignal);
            BattleLoadedSignal.AddListener(HandleLoadedBattle);
            EarnedLootAmountChangedSignal.AddListener(HandleEarnedLootAmountChangedSignal);

            // The listeners above are already in place, so this dispatch goes straight to
            // HandleStartBattleSearch and requests the Loading state.
            PrepareBattleSignal.Dispatch();

            // One second later, with time scale ignored, ending the search requests the
            // Preparation state through HandleEndBattleSearch.
            DOVirtual.DelayedCall(1.0f, () =>
            {
                EndBattleSearchSignal.Dispatch();
            }, true);
            base.OnRegister();
        }

        /// <summary>
        /// Removes exactly the listeners OnRegister added, including the one-shot unit count
        /// listener.
        /// </summary>
        public override void OnRemove()
        {
            SiteLoadingFinishedSignal.RemoveListener(HandleLoadingFinished);
            View.EndBattleButton.onClick.RemoveListener(OnEndBattleClicked);
            View.CancelBattleButton.onClick.RemoveListener(OnCancelBattleClicked);
            PrepareBattleSignal.RemoveListener(HandleStartBattleSearch);
            EndBattleSearchSignal.RemoveListener(HandleEndBattleSearch);
            UnitCountUpdatedSignal.RemoveListener(HandleUnitCountUpdatedSignal);
            DestroyedBuildingPercentageChangedSignal.RemoveListener(HandleDestroyedBuildingPercentageChangedSignal);
            BattleSiteEnteredStateSignal.RemoveListener(HandleBattleSiteEnteredStateSignal);
            BattleStarCountChangedSignal.RemoveListener(HandleBattleStarCountChangedSignal);
            BattleLoadedSignal.RemoveListener(HandleLoadedBattle);
            EarnedLootAmountChangedSignal.RemoveListener(HandleEarnedLootAmountChangedSignal);

            RemoveHints();
            base.OnRemove();
        }

        /// <summary>
        /// Initialize sets the level name and the battle's remaining loot, and creates the lookup
        /// that SetRemainingLoot needs. The two calls after it then replace the Water and Gold
        /// texts with the loot service totals.
        /// </summary>
        void HandleLoadedBattle()
        {
            View.Initialize(SinglePlayerBattleService.GetDescription(SinglePlayerBattleService.GetSelectedLevelID()).name,
                            SinglePlayerBattleService.GetRemainingBattleLoot(SinglePlayerBattleService.GetSelectedLevelID()));
            View.SetRemainingLoot(EntityLootService.GetTotalLoot(CurrencyType.Water), CurrencyType.Water);
            View.SetRemainingLoot(EntityLootService.GetTotalLoot(CurrencyType.Gold), CurrencyType.Gold);
        }

        /// <summary>
        /// Shows the total loot still left to take in the changed currency.
        /// </summary>
        void HandleEarnedLootAmountChangedSignal(CurrencyType currencyType)
        {
            View.SetRemainingLoot(EntityLootService.GetTotalRemainingLoot(currencyType), currencyType);
        }

        void HandleDestroyedBuildingPercentageChangedSignal(float destroyedBuildingPercentage)
        {
            View.SetOverallDamage(destroyedBuildingPercentage);
        }

        void HandleStartBattleSearch()
        {
            ExecuteBattleSiteStateTransitionSignal.Dispatch(BattleSiteCommandType.ToLoading);
        }

        void HandleUnitCountUpdatedSignal()
        {
            View.SetHintVisibility(false);
        }

        void HandleEndBattleSearch()
        {
            ExecuteBattleSiteStateTransitionSignal.Dispatch(BattleSiteCommandType.ToPreparation);
        }

        /// <summary>
        /// Ending a running battle opens the surrender screen instead of leaving directly.
        /// </summary>
        void OnEndBattleClicked()
        {
            UIController.Show(UserInterfaceStateType.Surrender);
        }

        /// <summary>
        /// Cancelling during preparation zooms the camera out and loads the home site.
        /// </summary>
        void OnCancelBattleClicked()
        {
            BattleCameraController.ZoomOutBase();
            LoadHomeSiteSignal.Dispatch();
        }

        void HandleLoadingFinished()
        {
            BattleCameraController.ZoomInBase();
        }

        void HandleBattleSiteEnteredStateSignal(BattleSiteStateType state)
        {
            View.UpdateState(state);
        }

        /// <summary>
        /// Once at least one star is earned, the end button label changes to "End Battle". The star
        /// animation is updated on every change.
        /// </summary>
        void HandleBattleStarCountChangedSignal(int starCount)
        {
            if (starCount > 0)
            {
                View.SetEndButtonText("End Battle");
            }
            View.SetStars(starCount);
        }
    }
}
