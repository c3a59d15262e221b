/*
 * Per-level prices for one entity type, with level lookups that fall back to the highest price.
 */
using System.Collections.Generic;
using jalnemex.core;
using jalnemex.strategy.core.commerce;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.army
{
	public class UnitPriceData : IHaveID, IHavePriceForLevel
	{
		
		public int ID { get; set; }

		public EntityType EntityType;
		public List<Price> Prices;

		public Price GetPrice(int level)
		{
			if (Prices == null) return Price.Empty;

			// Levels past the end of the list reuse the last price: with 3 prices, level 5 gives
			// Prices[2].
			return level < Prices.Count ? Prices[level] : GetMaxPrice();
		}

		public Price GetMaxPrice()
		{
			return Prices[Prices.Count-1];
		}
	}
}
