/*
 * Builds UnitPriceData from a CSV row held as JSON. The entity type and ID come from named
 * columns, and each column matching the level pattern becomes one Price. Every price uses the
 * row's single currency. Writing back is not supported.
 */
using System.Collections.Generic;
using Assets.Scripts.serialization.universal;
using jalnemex.core.pools;
using jalnemex.core.serialization;
using jalnemex.strategy.core.commerce;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using LitJson;

namespace jalnemex.strategy.army
{
	public class UnitPriceDataSerializer : ISerializer<UnitPriceData>
	{
		#region Constants

		public const string EntityType = "EntityType";
		public const string CurrencyType = "CurrencyType";
		public const string ID = "ID";
		/// <summary>
		/// Matches column names such as "Price(Level1)".
		/// </summary>
		public const string Price = "^Price\\(Level(\\d+)\\)$";

		#endregion

		#region Private Fields

		readonly RowCollectionCsvParser priceParser;

		#endregion

		#region Constructor

		public UnitPriceDataSerializer()
		{
			priceParser = new RowCollectionCsvParser(Price);
		}


		#endregion

		#region Public Methods

		public void Serialize(UnitPriceData value, LitJson.JsonData jsonData)
		{
			throw new System.NotSupportedException();
		}

		public UnitPriceData Deserialize(LitJson.JsonData jsonData)
		{
			var data = new UnitPriceData
			{
				EntityType = EnumParser.Default.GetEnumElementFromName<EntityType>(jsonData.GetByKey(EntityType).ToString()),
				ID =         jsonData.GetByKey(ID).TryInt()
			};
			
			var currencyType = EnumParser.Default.GetEnumElementFromName<CurrencyType>(jsonData.GetByKey(CurrencyType).ToString());
			var priceValues = ListPool<int>.Allocate();

			// Prices is set only when Parse returns true; otherwise it stays null and GetPrice
			// answers Price.Empty.
			if (priceParser.Parse(jsonData, priceValues))
			{
				data.Prices = new List<Price>();

				for (int i = 0; i < priceValues.Count; i++)
				{
					var price = priceValues[i];
					data.Prices.Add(new Price {Amount = price, Type = currencyType});
				}
			}
			
			// The pooled list goes back to the pool once its values have been copied into new
			// Price objects, so the result keeps no reference to it.
			ListPool<int>.Free(ref priceValues);
			return data;
		}

		#endregion
	}
}
