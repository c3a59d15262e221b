/*
 * Holds the loot amounts one entity carries per currency type; the currency map is created empty
 * on construction.
 */
using jalnemex.core;
using jalnemex.strategy.currency;
using System.Collections.Generic;

namespace jalnemex.strategy.entity.loot
{
	public class EntityLootMutableModel : IHaveID
	{
		public Dictionary<CurrencyType, int> Currencies;

		public EntityLootMutableModel(int id)
		{
			ID = id;

			Currencies = new Dictionary<CurrencyType, int>();
		}

		#region Interface IHaveID

		public int ID { get; set; }

		#endregion
	}
}
