/*
 * Stores hitpoints per level for one entity type, returning zero for levels outside the configured
 * count and treating the last list entry as the maximum.
 */
using System.Collections.Generic;
using System;


namespace jalnemex.strategy.entity.health
{
    public class EntityHealthImmutableModel : ITypeable
    {
        public EntityHealthImmutableModel(EntityType type)
        {
            Type = type;
        }
        public EntityType Type { get; private set; }

        public List<int> Hitpoints { get; set; }
        public int LevelCount;

        public int GetHitpoints(int level)
        {
            // The bounds check uses LevelCount, not Hitpoints.Count, so LevelCount must not exceed
            // the list length. With LevelCount 3, level 3 returns 0.
            return (level >= 0 && level < LevelCount) ? Hitpoints[level] : 0;
        }

        internal int GetMaxHitpoints()
        {
            // Returns the final level's value. An empty list throws ArgumentOutOfRangeException.
            return Hitpoints[Hitpoints.Count - 1];
        }
    }
}
