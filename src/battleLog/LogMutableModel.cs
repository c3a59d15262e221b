/*
 * Describes one battle log entry: enemy details, trophies, outcome, destroyed share, replay flag,
 * time, troops spent keyed by type and loot keyed by currency. CreateAttackLogCommand and
 * InitializeBattleLogSetModelCommand build these entries, and SaveBattleLogSetModelCommand writes
 * them out.
 */
using System;
using System.Collections.Generic;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.battleLog {
    public class LogMutableModel {
        /// <summary>
        /// The level argument is stored as EnemyLevel; both builders in this code pass 1, and the
        /// save command does not write it.
        /// </summary>
        public LogMutableModel(string name, string clan, int level, int enemyTrophies, int lootTrophies, bool victory, int stars, float damage, bool replay, DateTime time, 
            Dictionary<EntityType, LogTroopModel> troops, Dictionary<CurrencyType, int> lootResources) {
            EnemyName = name;
            EnemyClan = clan;
            EnemyLevel = level;
            EnemyTrophies = enemyTrophies;
            LootTrophies = lootTrophies;
            Victory = victory;
            Stars = stars;
            Damage = damage;
            Replay = replay;
            TimeOfBattle = time;
            TroopsExpended = troops;
            LootResources = lootResources;
        }

        public string EnemyName { get; set; }

        public string EnemyClan { get; set; }

        public int EnemyLevel { get; set; }

        public int EnemyTrophies { get; set; }

        public Dictionary<EntityType, LogTroopModel> TroopsExpended { get; set; }

        public Dictionary<CurrencyType, int> LootResources { get; set; }

        public int LootTrophies { get; set; }

        public bool Victory { get; set; }

        public int Stars { get; set; }

        public float Damage { get; set; }

        public bool Replay { get; set; }

        public DateTime TimeOfBattle { get; set; }

        /// <summary>
        /// Adds up Count over all troop entries, so entries of 5 and 3 give 8; an empty dictionary
        /// gives 0.
        /// </summary>
        public int GetTroopCount() {
            int count = 0;
            foreach (var pair in TroopsExpended) {
                count += pair.Value.Count;
            }
            return count;
        }
    }
}
