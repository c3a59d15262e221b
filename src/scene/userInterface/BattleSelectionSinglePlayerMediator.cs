/*
 * Mediator for the single-player battle tab. On register it shows earned stars over total stars
 * and dispatches SelectLevelSignal with the last unlocked level ID. Whenever LevelSelectedSignal
 * reports a level ID, it reads that level's remaining loot and shows the gold and water amounts. A
 * click on the scroll view dispatches SelectLevelSignal with -1.
 */
using strange.extensions.mediation.impl;
using jalnemex.strategy.scene.singlePlayerBattleSite;
using System.Collections.Generic;
using jalnemex.strategy.currency;

namespace jalnemex.strategy.scene.userInterface
{
    public class BattleSelectionSinglePlayerMediator : Mediator
    {
        #region service dependencies
        
        [Inject]
        public BattleSelectionSinglePlayerView View { get; set; }

        [Inject]
        public SinglePlayerBattleService SinglePlayerBattleService { get; set; }

        [Inject]
        public SelectLevelSignal SelectLevelSignal { get; set; }

        [Inject]
        public LevelSelectedSignal LevelSelectedSignal { get; set; }
       
        #endregion
       
        #region Register

        public override void OnRegister()
        {
            View.ScrollButtonClick += HandleScrollViewClick;
            // Added before the dispatch below, so a LevelSelectedSignal raised in response to it
            // already reaches HandleLevelSelected.
            this.LevelSelectedSignal.AddListener(HandleLevelSelected);

            this.UpdateStarsCount();

            this.SelectLevelSignal.Dispatch(SinglePlayerBattleService.GetLastUnlockedLevelID());
        }
        
        public override void OnRemove()
        {
            View.ScrollButtonClick -= HandleScrollViewClick;
            this.LevelSelectedSignal.RemoveListener(HandleLevelSelected);
        }
        
        #endregion

        #region callbacks

        private void HandleScrollViewClick()
        {
            SelectLevelSignal.Dispatch(-1);
        }

        private void HandleLevelSelected(int levelID)
        {
            this.UpdateLoot(levelID);
        }

        #endregion

        #region local methods

        private void UpdateLoot(int levelID)
        {
            // A null or empty dictionary, or a missing currency, leaves that amount at 0; for
            // example, {Gold: 500} shows 500 coins and 0 water.
            Dictionary<CurrencyType, int> loot = SinglePlayerBattleService.GetRemainingBattleLoot(levelID);
            int coin = 0;
            int water = 0;

            if (loot != null && loot.Count > 0) {
                if (loot.ContainsKey(CurrencyType.Gold)) {
                    coin = loot[CurrencyType.Gold];
                }
                if (loot.ContainsKey(CurrencyType.Water)) {
                    water = loot[CurrencyType.Water];
                }
            }
            
            // The panel is always shown, even when both amounts are 0.
            View.SetAvailableLoot (true, coin, water);
        }


        private void UpdateStarsCount()
        {
            View.SetStarsCount (this.SinglePlayerBattleService.GetEarnedStars (), this.SinglePlayerBattleService.GetTotalStars ());
        }
       
        #endregion
    }
}
