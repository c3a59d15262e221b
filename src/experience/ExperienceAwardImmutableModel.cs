/*
 * Stores per-level experience amounts for one entity type and looks them up by level, returning
 * zero for any level outside the configured count.
 */
using jalnemex.strategy.entity;
using System.Collections.Generic;

namespace jalnemex.strategy.experience
{
    public class ExperienceAwardImmutableModel : ITypeable
    {
        public ExperienceAwardImmutableModel(EntityType type)
        {
            Type = type;
        }

        public EntityType Type { get; private set; }

        public List<int> Experiences { get; set; }

        /// <summary>
        /// Lookups trust this count rather than Experiences.Count, so it must not exceed the list's
        /// length.
        /// </summary>
        public int LevelCount;

        public int GetExperience(int level)
        {
            // With LevelCount 3, levels 0 to 2 index the list, while level 3 or -1 returns 0.
            return level >= 0 && level < LevelCount ? Experiences[level] : 0;
        }
    }
}
