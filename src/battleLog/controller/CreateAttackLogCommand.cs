/*
 * Records the battle just fought as a new attack log. It counts the aggressive attack units of
 * each battle unit type and keeps only the water and gold earned. It picks a random enemy trophy
 * value near the player's own. It then appends the log to the shared set and dispatches the limit
 * signal, which trims the lists and leads to saving.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using jalnemex.strategy.army;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.player;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.main;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.battleLog.controller {
    public class CreateAttackLogCommand : Command {
        [Inject]
        public LimitBattleLogsSignal LimitBattleLogsSignal { get; set; }

        [Inject]
        public BattleLogSetModel BattleLogSetModel { get; set; }

        [Inject]
        public BattleModel BattleModel { get; set; }

        [Inject]
        public UnitService UnitService { get; set; }

        [Inject]
        public PlayerModel PlayerModel { get; set; }

        public override void Execute() {
            var troopsExpended = new Dictionary<EntityType, LogTroopModel>();
            var lootResources = new Dictionary<CurrencyType, int>();
            
            // One buffer is reused for every type; it is cleared before each lookup so counts
            // never carry over from the previous type.
            var units = new List<UnitRuntimeData>();
            foreach (var unitType in UnitService.GetBattleUnitTypes()) {
                units.Clear();
                if (UnitService.GetUnitsByType(unitType, units)) {
                    // Only units whose UnitType is AgressiveAttack count; a type with no such
                    // units, or with no unit data, gets no entry.
                    int count = units.Count(x => x.UnitType == jalnemex.strategy.army.UnitType.AgressiveAttack);
                    UnitTypeData unitData = UnitService.GetCommonMutableEntityByType(unitType);
                    if (unitData != null && count > 0) {
                        int level = unitData.Level;
                        troopsExpended.Add(unitType, new LogTroopModel(unitType, level, count));                        
                    }
                }
            }

            foreach (var pair in BattleModel.EarnedResources) {
                if (pair.Key == CurrencyType.Water || pair.Key == CurrencyType.Gold) {
                    lootResources.Add(pair.Key, pair.Value);
                }
            }

            // Enemy trophies are drawn around the player's own: with 30 trophies the bounds are 0
            // and 75, and Unity's integer Random.Range excludes the upper bound, giving 0 to 74.
            var l = Mathf.Max(PlayerModel.League.Trophies - 45, 0);
            var u = PlayerModel.League.Trophies + 45;

            // Clan is a single space, level is 1 and Replay starts false for every new attack log.
            var model = new LogMutableModel(BattleModel.Name, " ", 1, UnityEngine.Random.Range(l, u),
                BattleModel.EarnedCups, BattleModel.Victory, BattleModel.EarnedStars,
                BattleModel.DestroyedBuildingPercentage,
                false, DateTime.UtcNow, troopsExpended, lootResources);

            BattleLogSetModel.AttackLogs.Add(model);

            LimitBattleLogsSignal.Dispatch();
        }
    }
 
    public class CreateAttackLogSignal : Signal { }
}
