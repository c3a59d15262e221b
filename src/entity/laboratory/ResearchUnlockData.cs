/*
 * Holds, for one research type, the maximum research level allowed at each laboratory level, read
 * from config data.
 */
using jalnemex.core;
using jalnemex.core.collections;

namespace jalnemex.strategy.entity.laboratory
{
    public class ResearchUnlockData : IHaveID
    {
        public IReadOnlyDictionary<int, int> MaxLevels;

        public int ID
        {
            get;
            set;
        }

        public ResearchType ResearchType;
    }
}
