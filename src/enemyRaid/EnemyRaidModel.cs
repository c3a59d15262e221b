/*
 * Holds enemy raid data read from JSON. Each EnemyRaidEntry describes one attack with its stats,
 * loot percentages and army. EnemyRaidModel keeps the loaded queue and the log entries built for
 * raids whose time has passed.
 */
using jalnemex.strategy.battleLog;
using jalnemex.strategy.entity;
using System.Collections.Generic;

namespace jalnemex.strategy.enemyRaid
{
    [System.Serializable]
    public class EnemyRaidArmyEntry
    {
        public EntityType EntityType;
        public int Level;
        public int Count;
    }

    [System.Serializable]
    public class EnemyRaidEntry
    {
        /// <summary>
        /// Stored as absolute seconds, because the save command adds the current time to the offset
        /// it receives.
        /// </summary>
        public int AttackTime;
        public string AttackerName;
        public string AttackerClan;
        public int AttackerRank;
        public int AttackerCups;
        public int Damage;
        public int StarsGained;
        public int CupsDifference;
        public int AvailableGold;
        public int AvailableWater;
        public int LootedGold;
        public int LootedWater;
        public EnemyRaidArmyEntry[] AttackerArmy;
    }
    
    public class EnemyRaidModel
    {
        public EnemyRaidEntry[] RaidQueue;
        public List<LogMutableModel> DefencesHappened;
    }
}
