/*
 * Mutable player state that PlayerSerializer writes to JSON and refills from JSON: view counters,
 * tutorial and VIP flags, alliance and league data, task id sets, the exploration cache, stash
 * items, the chat-seen time and offer timers. Every collection field starts non-null, and the
 * deserializer clears and refills several of them in place.
 */
using System;
using System.Collections.Generic;
using jalnemex.strategy.alliance;
using jalnemex.strategy.currency;
using jalnemex.strategy.league;
using jalnemex.strategy.playerStash;
using jalnemex.strategy.specialOffers;

namespace jalnemex.strategy.player
{
    public class PlayerModel
    {
        public Int32 InventoryShownCount;
        public Int32 InventoryUnseenCount;
        public Int32 RateUsShownCount;

        public Boolean TutorialCompleted;

        public AllianceModel Alliance = new AllianceModel();
        public PlayerLeagueModel League = new PlayerLeagueModel();
        public HashSet<String> TasksCompleted = new HashSet<String>();
        public HashSet<String> TasksCollectible = new HashSet<String>();

        public ExploreCache ExploreCache = new ExploreCache();

        public List<StashItem> StashInventory = new List<StashItem>();

        /// <summary>
        /// Set to the local time when the model is constructed, and replaced when saved data
        /// contains ChatLastSeen.
        /// </summary>
        public DateTime ChatLastSeen = DateTime.Now;

        public Dictionary<String, DateTime> SpecialOffers = new Dictionary<String, DateTime>();

        public Dictionary<SpecialOfferType, DateTime> SpecializedOfferNext =
            new Dictionary<SpecialOfferType, DateTime>();

        /// <summary>
        /// Starts as true and stays true unless loaded data sets it otherwise.
        /// </summary>
        public Boolean VipUnlocked = true;
    }
}
