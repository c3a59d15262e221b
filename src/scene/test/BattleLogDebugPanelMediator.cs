/*
 * Connects four debug panel buttons to handlers that each build a fixed sample battle log. Each
 * handler appends its log to the attack or defense list of the injected battle log set and then
 * dispatches LimitBattleLogsSignal. Two handlers write attack logs and two write defense logs; the
 * result flag separates a win from a loss. Subscriptions are added in OnRegister and removed in
 * OnRemove.
 */
using jalnemex.strategy.battleLog;
using jalnemex.strategy.battleLog.controller;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using strange.extensions.mediation.impl;
using System;
using System.Collections.Generic;

namespace jalnemex.strategy.scene.test
{
    public class BattleLogDebugPanelMediator : Mediator
    {
        [Inject] public BattleLogDebugPanelView View { get; set; }
        [Inject] public LimitBattleLogsSignal LimitBattleLogsSignal { get; set; }
        [Inject] public BattleLogSetModel BattleLogSetModel { get; set; }

        public override void OnRegister()
        {
            // Every handler added here is removed in OnRemove, so the view keeps no references
            // once the mediator is removed.
            View.AddWinToAttackButtonClicked += HandleAddWinToAttackButtonClicked;
            View.AddLoseToAttackButtonClicked += HandleAddLoseToAttackButtonClicked;
            View.AddWinToDefenseButtonClicked += HandleAddWinToDefenseButtonClicked;
            View.AddLoseToDefenseButtonClicked += HandleAddLoseToDefenseButtonClicked;
        }

        public override void OnRemove()
        {
            View.AddWinToAttackButtonClicked -= HandleAddWinToAttackButtonClicked;
            View.AddLoseToAttackButtonClicked -= HandleAddLoseToAttackButtonClicked;
            View.AddWinToDefenseButtonClicked -= HandleAddWinToDefenseButtonClicked;
            View.AddLoseToDefenseButtonClicked -= HandleAddLoseToDefenseButtonClicked;
        }

        void HandleAddWinToAttackButtonClicked()
        {
            // Attack win sample: result true, full destruction of 1, a treasury present, 365 exp,
            // 40 gold and 5 trophies.
            string opponentName = "Jenkins";
            string clanName = "Herro";
            int expGain = 365;
            int goldGain = 40;
            bool result = true;
            int trophyChange = 5;
            int starPoints = 1;
            float destruction = 1;
            bool haveTreasury = true;
            // DateTime.Now stamps each click with the local time, so repeated clicks create
            // distinct entries.
            DateTime timestamp = DateTime.Now;
            // Looted troops are keyed by troop type.
            Dictionary<EntityType, LogTroopModel> LootedTroops = new Dictionary<EntityType, LogTroopModel>
            {
                { EntityType.Gunner, new LogTroopModel(EntityType.Gunner,0,15)},
                {EntityType.Sniper, new LogTroopModel(EntityType.Gunner,0,50)},
                {EntityType.Goliath,new LogTroopModel(EntityType.Gunner,0,100)},
            };
            // Looted currencies are 63000 water and 25000 gold.
            Dictionary<CurrencyType, int> LootedCurrencies = new Dictionary<CurrencyType, int>
            {
                {CurrencyType.Water,63000 },
                {CurrencyType.Gold, 25000 },
            };
            // The constructor takes the name, clan, stars, exp, gold, result, trophies,
            // destruction, treasury, timestamp, troops and currencies, in that order.
            LogMutableModel log = new LogMutableModel(opponentName, clanName, starPoints,
                expGain, goldGain, result, trophyChange, destruction, haveTreasury, timestamp,
                LootedTroops, LootedCurrencies);

            // The log is appended before the dispatch, so the limiting step sees the new entry.
            BattleLogSetModel.AttackLogs.Add(log);
            LimitBattleLogsSignal.Dispatch();
        }

        void HandleAddLoseToAttackButtonClicked()
        {
            // Attack loss sample: result false, a gold change of -23, destruction of 0.45 and no
            // treasury, with the same loot as the win.
            string opponentName = "Sniper786";
            string clanName = "JYL";
            int expGain = 987;
            int goldGain = -23;
            bool result = false;
            int trophyChange = 4;
            int starPoints = 1;
            float destruction = 0.45f;
            bool haveTreasury = false;
            DateTime timestamp = DateTime.Now;
            Dictionary<EntityType, LogTroopModel> LootedTroops = new Dictionary<EntityType, LogTroopModel>
            {
                { EntityType.Gunner, new LogTroopModel(EntityType.Gunner,0,15)},
                {EntityType.Sniper, new LogTroopModel(EntityType.Gunner,0,50)},
                {EntityType.Goliath,new LogTroopModel(EntityType.Gunner,0,100)},
            };
            Dictionary<CurrencyType, int> LootedCurrencies = new Dictionary<CurrencyType, int>
            {
                {CurrencyType.Water,63000 },
                {CurrencyType.Gold, 25000 },
            };
            LogMutableModel log = new LogMutableModel(opponentName, clanName, starPoints,
                expGain, goldGain, result, trophyChange, destruction, haveTreasury, timestamp,
                LootedTroops, LootedCurrencies);
            BattleLogSetModel.AttackLogs.Add(log);
            LimitBattleLogsSignal.Dispatch();
        }

        void HandleAddWinToDefenseButtonClicked()
        {
            // Same values as the attack win, but the log goes to DefenseLogs.
            string opponentName = "Jenkins";
            string clanName = "Herro";
            int expGain = 365;
            int goldGain = 40;
            bool result = true;
            int trophyChange = 5;
            int starPoints = 1;
            float destruction = 1;
            bool haveTreasury = true;
            DateTime timestamp = DateTime.Now;
            Dictionary<EntityType, LogTroopModel> LootedTroops = new Dictionary<EntityType, LogTroopModel>
            {
                { EntityType.Gunner, new LogTroopModel(EntityType.Gunner,0,15)},
                {EntityType.Sniper, new LogTroopModel(EntityType.Gunner,0,50)},
                {EntityType.Goliath,new LogTroopModel(EntityType.Gunner,0,100)},
            };
            Dictionary<CurrencyType, int> LootedCurrencies = new Dictionary<CurrencyType, int>
            {
                {CurrencyType.Water,63000 },
                {CurrencyType.Gold, 25000 },
            };
            LogMutableModel log = new LogMutableModel(opponentName, clanName, starPoints,
                expGain, goldGain, result, trophyChange, destruction, haveTreasury, timestamp,
                LootedTroops, LootedCurrencies);

            BattleLogSetModel.DefenseLogs.Add(log);
            LimitBattleLogsSignal.Dispatch();
        }

        void HandleAddLoseToDefenseButtonClicked()
        {
            // Identical to the defense win except that the result is false.
            string opponentName = "Jenkins";
            string clanName = "Herro";
            int expGain = 365;
            int goldGain = 40;
            bool result = false;
            int trophyChange = 5;
            int starPoints = 1;
            float destruction = 1;
            bool haveTreasury = true;
            DateTime timestamp = DateTime.Now;
            Dictionary<EntityType, LogTroopModel> LootedTroops = new Dictionary<EntityType, LogTroopModel>
            {
                { EntityType.Gunner, new LogTroopModel(EntityType.Gunner,0,15)},
                {EntityType.Sniper, new LogTroopModel(EntityType.Gunner,0,50)},
                {EntityType.Goliath,new LogTroopModel(EntityType.Gunner,0,100)},
            };
            Dictionary<CurrencyType, int> LootedCurrencies = new Dictionary<CurrencyType, int>
            {
                {CurrencyType.Water,63000 },
                {CurrencyType.Gold, 25000 },
            };
            LogMutableModel log = new LogMutableModel(opponentName, clanName, starPoints,
                expGain, goldGain, result, trophyChange, destruction, haveTreasury, timestamp,
                LootedTroops, LootedCurrencies);
            // Defense logs are limited after each addition, the same as attack logs.
            BattleLogSetModel.DefenseLogs.Add(log);
            LimitBattleLogsSignal.Dispatch();
        }
    }
}
