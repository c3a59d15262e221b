/*
 * Describes one builder tier: its price, the currency paid, and a time value, all fixed at
 * construction because the setters are private.
 */
using jalnemex.strategy.currency;

namespace jalnemex.strategy.entity.builder
{
    public class BuilderImmutableModel
    {
		public CurrencyType CurrencyType { get; private set; }

		public int Price { get; private set; }

		public float Time { get; private set; }

		public BuilderImmutableModel(int price, CurrencyType currencyType, float time)
		{
			this.Price = price;
			this.Time = time;
			this.CurrencyType = currencyType;
		}
    }
}
