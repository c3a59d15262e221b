using System;
using System.Collections.Generic;

namespace jalnemex.strategy.specialOffers
{
    /// <summary>
    /// The bundle offers by ID, the ones the offers window lists, whether the window has been
    /// seen since the offers were loaded, and when the server is next asked for offers.
    /// </summary>
    public class SpecialOffersModel
    {
        public Dictionary<string, SpecialOffer> Dictionary = new Dictionary<string, SpecialOffer>();
        public List<SpecialOffer> ShowList = new List<SpecialOffer>();
        public bool Seen;
        public DateTime PingTime;

        /// <summary>
        /// The offer with this ID, or null.
        /// </summary>
        public SpecialOffer GetSpecialOffer(string id)
        {
            SpecialOffer offer;
            Dictionary.TryGetValue(id, out offer);
            return offer;
        }

        /// <summary>
        /// The offer sold under this store product id, or null.
        /// </summary>
        public SpecialOffer GetByStoreId(string storeIdentifier)
        {
            foreach (var offer in Dictionary.Values)
            {
                if (offer.StoreIdentifier == storeIdentifier)
                {
                    return offer;
                }
            }

            return null;
        }
    }
}
