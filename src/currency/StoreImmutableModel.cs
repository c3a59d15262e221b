/*
 * Fixed data for one store item read from the descriptions file. The only exception is
 * LocalizedPrice, which is filled in later from platform product details.
 */
using jalnemex.strategy.currency;

namespace jalnemex.strategy.currency
{
    public class StoreImmutableModel
    {
        public StoreImmutableModel(string id, string storeIdentifier, string name,
            CurrencyType currencyType, int value, float cost, string path)
        {
            ID = id;
            // This is the product id the purchase controller uses. ID is only the key of the row
            // in the file.
            StoreIdentifier = storeIdentifier;
            Name = name;

            CurrencyType = currencyType;
            Value = value;
            Cost = cost;
            
            Path = path;

            // This placeholder stays until OnProductFetched supplies non-null price text.
            LocalizedPrice = "Loading";
        }

        public string ID { get; private set; }
        public string StoreIdentifier { get; private set; }
        public string Name { get; private set; }

        public CurrencyType CurrencyType { get; private set; }

        public int Value { get; private set; }
        public float Cost { get; private set; }

        public string Path { get; private set; }

        public string LocalizedPrice { get; set; }
    }
}
