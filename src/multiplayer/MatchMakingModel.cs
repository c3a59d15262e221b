/*
 * Keeps the match descriptions keyed by level and a slot for the current one.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.multiplayer
{
    public class MatchMakingModel
    {
        public Dictionary<int, MatchImmutableModel> MatchDescriptions;
        public MatchImmutableModel CurrentMatchDescriptions;

        public MatchMakingModel()
        {
        }

        /// <summary>
        /// Keeps the last entry whose index is at or below headquarterLevel. Keys 0, 1, 2 with
        /// level 5 give entry 2, and level 1 gives entry 1. It needs keys 0 to Count-1, and a
        /// negative level returns null.
        /// </summary>
        public MatchImmutableModel GetMatchDescription(int headquarterLevel)
        {
            MatchImmutableModel model = null;

            for (var i = 0; i < MatchDescriptions.Count; ++i)
            {
                if (i <= headquarterLevel)
                    model = MatchDescriptions[i];
            }

            return model;
        }
    }
}
