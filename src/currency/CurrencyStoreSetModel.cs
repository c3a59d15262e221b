/*
 * Holds the store's purchasable items keyed by their row id, and finds one either by that id or by
 * platform store identifier. StoreDescriptions stays null until
 * InitializeCurrencyStoreSetModelCommand assigns it.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.currency
{
    public class CurrencyStoreSetModel
    {
        public Dictionary<string, StoreImmutableModel> StoreDescriptions;
        
        public CurrencyStoreSetModel()
        {
        }

        public StoreImmutableModel GetDescription(string name)
        {
            return StoreDescriptions.ContainsKey(name) ? StoreDescriptions[name] : null;
        }

        /// <summary>
        /// Makes a linear scan over a copy of the values and returns the first match in enumeration
        /// order, or null if there is none.
        /// </summary>
        public StoreImmutableModel GetDescriptionByStoreId(string storeId)
        {
            var valuesList = new List<StoreImmutableModel>(StoreDescriptions.Values);
            for (int i = 0; i < valuesList.Count; i++)
            {
                var storeImmutableModel = valuesList[i];
                if (storeImmutableModel.StoreIdentifier == storeId)
                {
                    return storeImmutableModel;
                }
            }
            return null;
        }
    }
}
