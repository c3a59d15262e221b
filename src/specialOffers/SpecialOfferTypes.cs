using System.Collections.Generic;
using jalnemex.strategy.playerStash;

namespace jalnemex.strategy.specialOffers
{
    /// <summary>
    /// The contents of a bundle. Speed-up tokens, VIP points and subscriptions are counts keyed by
    /// their type names; SortingOrder names the sections in the order the offer lists them.
    /// </summary>
    public class SpecialOfferTypes
    {
        public List<string> SortingOrder;
        public int Gold;
        public int Water;
        public int Gems;
        public Dictionary<string, int> Speedups = new Dictionary<string, int>();
        public List<StashItem> StashItems = new List<StashItem>();
        public Dictionary<string, int> VipPoints = new Dictionary<string, int>();
        public Dictionary<string, int> VipSubscriptions = new Dictionary<string, int>();
    }
}
