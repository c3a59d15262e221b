/*
 * Plain data for cached exploration tasks: each task's ids, its duration and its end time.
 * ExploreCache groups these tasks into daily, special and VIP lists, together with a last-update
 * time and a seen flag. A new DateTime() holds DateTime.MinValue until data is loaded.
 */
using System;
using System.Collections.Generic;

namespace jalnemex.strategy.player
{
    public class ExploreTaskCache
    {
        public string Id;
        public string ExplorationId;
        public Int32 Duration;
        public DateTime EndTime = new DateTime();
    }

    public class ExploreCache
    {
        public DateTime LastUpdate = new DateTime();
        public Boolean SpecialQuestSeen = true;
        public List<ExploreTaskCache> Daily = new List<ExploreTaskCache>();
        public List<ExploreTaskCache> Special = new List<ExploreTaskCache>();
        public List<ExploreTaskCache> Vip = new List<ExploreTaskCache>();
    }
}
