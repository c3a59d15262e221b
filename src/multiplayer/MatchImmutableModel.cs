/*
 * Price and currency of one match description. Both are set in the constructor, and the private
 * setters keep them fixed afterwards.
 */
using jalnemex.strategy.currency;

namespace jalnemex.strategy.multiplayer
{
    public class MatchImmutableModel
    {
        public MatchImmutableModel(int price, CurrencyType currencyType)
        {
            Price = price;
            CurrencyType = currencyType;
        }
        
        public int Price
        {
            get;
            private set;
        }

        public CurrencyType CurrencyType
        {
            get;
            private set;
        }
    }
}
