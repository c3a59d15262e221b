/*
 * Shows the raids stored in EnemyRaidModel.DefencesHappened when the panel registers. It then
 * reports their count through BattleLogAddSignal and empties the list, so the same raids are not
 * shown again next time. The close, background and OK buttons all hide the EnemyRaid UI state.
 * HandleShow turns each log into a RaidViewData row and totals the trophies for the header.
 */
using System.Collections.Generic;
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.strategy.battleLog;
using jalnemex.strategy.currency;
using jalnemex.strategy.enemyRaid;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class EnemyRaidMediator : Mediator
    {
        [Inject] public EnemyRaidView View { get; set; }
        [Inject] public EnemyRaidModel EnemyRaidModel { get; set; }
        [Inject] public UIControllerNew UIController { get; set; }
        [Inject] public BattleLogAddSignal BattleLogAddSignal { get; set; }
        [Inject] public TimeViewExtension TimeViewExtension { get; set; }
        public override void OnRegister()
        {
            View.CloseButton.onClick.AddListener(HandleClose);
            View.BackgroundButton.onClick.AddListener(HandleClose);
            View.OkButton.onClick.AddListener(HandleClose);
            
            // Showing and dispatching must come before Clear, because both read the list that
            // Clear empties.
            HandleShow(EnemyRaidModel.DefencesHappened);
            BattleLogAddSignal.Dispatch(EnemyRaidModel.DefencesHappened.Count);
            EnemyRaidModel.DefencesHappened.Clear();
        }

        public override void OnRemove()
        {
            View.CloseButton.onClick.RemoveListener(HandleClose);
            View.BackgroundButton.onClick.RemoveListener(HandleClose);
            View.OkButton.onClick.RemoveListener(HandleClose);
        }

        private void HandleClose()
        {
            UIController.Hide(UserInterfaceStateType.EnemyRaid);
        }
        
        private void HandleShow(List<LogMutableModel> logs)
        {
            var cups = 0;

            var viewDatas = ListPool<RaidViewData>.Allocate();
            
            // Walks the logs backwards, so the last log in the list becomes the first row shown.
            for (var i = logs.Count - 1; i >= 0; i--)
            {
                var data = new RaidViewData();
                var log = logs[i];
                // Both values are compared in UTC to get the time since the battle.
                var timeSpan = System.DateTime.UtcNow - log.TimeOfBattle;
                var timeString = TimeViewExtension.DisplayTime(timeSpan, 0, true, true);
                // Sums trophies over all logs for the header total.
                cups += log.LootTrophies;
                
                data.Name = log.EnemyName;
                data.Rank = log.EnemyLevel;
                data.TimeAgo = timeString;
                data.Destruction = log.Damage;
                data.LootTrophies = log.LootTrophies;
                data.LootGold = log.LootResources[CurrencyType.Gold];
                data.LootWater = log.LootResources[CurrencyType.Water];
                
                viewDatas.Add(data);
            }
            
            View.SetViewDatas(viewDatas);
            // A positive total gets an explicit plus sign, for example 15 becomes "+15". Zero
            // shows as "0", and a negative total keeps its own minus sign.
            View.SetPlayerCups(cups > 0 ? $"+{cups}" : $"{cups}");
            // The view reads every entry inside SetViewDatas, so the list can go back to the pool
            // right after.
            ListPool<RaidViewData>.Free(ref viewDatas);
        }
    }
}
