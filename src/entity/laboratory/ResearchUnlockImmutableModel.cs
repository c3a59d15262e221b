/*
 * Stores the per-level unlock table for one research type in the same shape as the army table, but
 * without any lookup methods.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.entity.laboratory
{
    public class ResearchUnlockImmutableModel
    {
        public ResearchUnlockImmutableModel(ResearchType type)
        {
            this.ResearchType = type;
        }

        public ResearchType ResearchType { get; private set; }

        public int LevelCount { get; set; }

        public List<int> MaxLevels;// constructed by level (index in array)
    }
}
