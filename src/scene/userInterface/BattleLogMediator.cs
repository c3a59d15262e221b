/*
 * Fills the battle log window from the attack and defence lists held in BattleLogSetModel and
 * handles its button presses. On registration it gives the view its resource provider, subscribes
 * to the close, background, tab and sound events, and shows the defence logs first. OnRemove drops
 * the same subscriptions. Each tab press rebuilds every plate: SetLogViewData turns the chosen log
 * models into pooled LogPlateData with localized texts, icons and elapsed time, passes the list to
 * the view and then frees the data back to its pools.
 */
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.strategy.battleLog;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.localization;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.sound;
using strange.extensions.mediation.impl;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    public class BattleLogMediator : Mediator
    {
        [Inject] public BattleLogView View { get; set; }
        [Inject] public BattleLogSetModel BattleLogSetModel { get; set; }
        [Inject] public EntityInfoViewSetModel EntityInfoViewSetModel { get; set; }
        [Inject] public CurrencySetModel CurrencySetModel { get; set; }
        [Inject] public UIControllerNew UIController { get; set; }
        [Inject] public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }
        [Inject] public AtlasHelper AtlasHelper { get; set; }
        [Inject] public IResourceProvider ResourceProvider { get; set; }
        [Inject] public LocalizationModel LocalizationModel { get; set; }
        [Inject] public TimeViewExtension TimeViewExtension { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            // Must come before SetLogViewData below, because the view fetches its plate prefabs
            // through this provider while SetLogs runs.
            View.Initialize(ResourceProvider);

            // Both the close button and the background area hide the window through the UI
            // controller.
            View.CloseButton.onClick.AddListener(HandleCloseButton);
            View.BackgroundButton.onClick.AddListener(HandleCloseButton);
            View.AttackLogButtonClicked += HandleAttackLogs;
            View.DefenceLogButtonClicked += HandleDefenceLogs;
            View.ButtonClicked += HandleSound;

            // The window always opens on the defence tab, and the attack tab is only shown after
            // its button is pressed.
            SetLogViewData(BattleLogType.DefenseLogs);
        }

        /// <summary>
        /// Picks the log list and localized texts for the given tab, builds one plate data per log,
        /// and pushes the tab state, empty text and plates to the view. A log type other than the
        /// two handled leaves an empty list and empty texts, so the view shows its empty panel with
        /// no description.
        /// </summary>
        private void SetLogViewData(BattleLogType logType)
        {
            List<LogMutableModel> logModels = new List<LogMutableModel>();
            string emptyText = string.Empty;
            string victoryDescription = string.Empty;
            string defeatDescription = string.Empty;

            switch (logType)
            {
                case BattleLogType.AttackLogs:
                    logModels = BattleLogSetModel.AttackLogs;
                    emptyText = LocalizationModel.GetLocalizedValue(LocalizationTermType.NoAttackLogDescription);
                    victoryDescription = LocalizationModel.GetLocalizedValue(LocalizationTermType.AttackWon);
                    defeatDescription = LocalizationModel.GetLocalizedValue(LocalizationTermType.AttackLost);
                    break;
                case BattleLogType.DefenseLogs:
                    logModels = BattleLogSetModel.DefenseLogs;
                    emptyText = LocalizationModel.GetLocalizedValue(LocalizationTermType.NoDefenceLogDescription);
                    victoryDescription = LocalizationModel.GetLocalizedValue(LocalizationTermType.DefenceWon);
                    defeatDescription = LocalizationModel.GetLocalizedValue(LocalizationTermType.DefenceLost);
                    break;
            }

            // Both this list and each plate come from pools and are freed at the end of this
            // method, after the view has received them.
            var logPlates = ListPool<LogPlateData>.Allocate();

            foreach (LogMutableModel log in logModels)
            {
                var currencies = new List<LootTypeData>();
                var troops = new List<LogUnitData>();

                foreach (var lootResource in log.LootResources)
                {
                    var view = new LootTypeData();
                    view.Amount = lootResource.Value;
                    view.Icon = CurrencySetModel.GetIcon(lootResource.Key, false);
                    currencies.Add(view);
                }

                foreach (var troopsExpended in log.TroopsExpended)
                {
                    var view = new LogUnitData();

                    string iconPath = EntityInfoViewSetModel.EntityIcons.TryGet(troopsExpended.Key).Path;
                    view.Amount = troopsExpended.Value.Count;
                    // Stored levels start at zero and the shown level is one higher, so a stored 2
                    // displays as 3.
                    view.Level = troopsExpended.Value.Level + 1;
                    view.Icon = AtlasHelper.GetSprite(iconPath);
                    troops.Add(view);
                }
                var logPlate = SharedPools.Default<LogPlateData>().Allocate();

                // Show the time that has passed since time of battle
                // if the time difference is empty, show nothing;
                string timeDifference = TimeViewExtension.DisplayTime(DateTime.UtcNow - log.TimeOfBattle, 0, true, true);
                // Only a non-empty elapsed time gets the suffix, so a blank time stays blank
                // instead of reading just " ago".
                if (timeDifference != string.Empty)
                {
                    timeDifference = $"{timeDifference} ago";
                }

                logPlate.Name = log.EnemyName;
                logPlate.Clan = log.EnemyClan;
                logPlate.Cups = log.EnemyTrophies;
                logPlate.Victory = log.Victory;
                logPlate.StatusText = log.Victory ? victoryDescription : defeatDescription;
                logPlate.Stars = log.Stars;
                // Attack damage is scaled by 100 and defence damage is passed through unchanged.
                // For example, a stored attack value of 0.45 becomes 45.
                logPlate.Damage = logType == BattleLogType.AttackLogs ? log.Damage * 100 : log.Damage;
                logPlate.LootCups = log.LootTrophies;
                logPlate.Replay = log.Replay;
                logPlate.Currencies = currencies;
                logPlate.Troops = troops;
                logPlate.TimeString = timeDifference;

                logPlates.Add(logPlate);
            }

            // Reversing puts the last log of the model list at the top of the view.
            logPlates.Reverse();

            View.SetTabButtonState(logType);
            View.SetEmptyLogText(emptyText);
            View.SetLogs(logPlates);

            // clean log plate data at the end
            for (int i = 0; i < logPlates.Count; i++)
            {
                var data = logPlates[i];
                SharedPools.Default<LogPlateData>().Free(data);
            }

            ListPool<LogPlateData>.Free(ref logPlates);
        }

        /// <summary>
        /// Undoes every subscription made in OnRegister, so the view no longer calls into this
        /// mediator.
        /// </summary>
        public override void OnRemove()
        {
            View.CloseButton.onClick.RemoveListener(HandleCloseButton);
            View.BackgroundButton.onClick.RemoveListener(HandleCloseButton);
            View.AttackLogButtonClicked -= HandleAttackLogs;
            View.DefenceLogButtonClicked -= HandleDefenceLogs;
            View.ButtonClicked -= HandleSound;
        }

        private void HandleCloseButton()
        {
            UIController.Hide(UserInterfaceStateType.BattleLog);
        }

        private void HandleDefenceLogs()
        {
            SetLogViewData(BattleLogType.DefenseLogs);
        }

        private void HandleAttackLogs()
        {
            SetLogViewData(BattleLogType.AttackLogs);
        }

        /// <summary>
        /// Forwards each sound type the view reports to the sound signal.
        /// </summary>
        private void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }
    }
}
