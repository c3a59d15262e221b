/*
 * Holds one research type's cost table and builds it from a JSON row. Columns named like
 * "Price(Lvl N)" and "Time(min) N" become dictionaries keyed by level N, alongside the currency,
 * the instant discount and the research type. Serialize writes nothing.
 */
using Assets.Scripts.serialization.universal;
using jalnemex.core;
using jalnemex.core.collections;
using jalnemex.core.serialization;
using jalnemex.strategy.currency;
using JetBrains.Annotations;
using LitJson;
using UnityEngine;

namespace jalnemex.strategy.entity.laboratory
{
	public class ResearchCostImmutableModel : IHaveID
	{
		public int ID { get; set; }
		public CurrencyType CurrencyType;
		public float InstantDiscount;
		public IReadOnlyDictionary<int, int> Price;
		public IReadOnlyDictionary<int, float> Time;
		public ResearchType Type;
	
		public bool IsMaxLevelReached(int level)
		{
			// Only the exact max level counts, so a level above it returns false.
			return level == GetMaxLevel();
		}

		public int GetMaxLevel()
		{
			// This is one past the highest price key: price keys 0 to 9 give a max level of 10.
			return Price.GetMaxKey() + 1;
		}

		/// <summary>
		/// Minutes the research takes from the level to the next one.
		/// </summary>
		public float GetTime(int level)
		{
			return Time.TryGet(level);
		}
	}


	public class ResearchCostImmutableModelSerializer : ISerializer<ResearchCostImmutableModel>
	{
		private readonly KeyValueCsvParser.Request<int, int> _priceRequest;
		private readonly KeyValueCsvParser _priceParser;
		private readonly KeyValueCsvParser.Request<int, float> _timeRequest;
		private readonly KeyValueCsvParser _timeParser;

		public ResearchCostImmutableModelSerializer()
		{
			_priceParser = new KeyValueCsvParser(@"Price\(Lvl (\d+)\)");
			_priceRequest = new KeyValueCsvParser.Request<int, int>
			{
				KeyParser = int.TryParse,
				ValueParser = JsonDataExtensions.TryParseInt
			};

			_timeParser = new KeyValueCsvParser(@"Time\(min\) (\d+)");
			_timeRequest = new KeyValueCsvParser.Request<int, float>
			{
				KeyParser = int.TryParse,
				ValueParser = JsonDataExtensions.TryParseFloat
			};
		}
		
		public void Serialize(ResearchCostImmutableModel value, JsonData jsonData)
		{
		}
		
		public ResearchCostImmutableModel Deserialize(JsonData jsonData)
		{
			// Both requests are reused for every row, so they are cleared before parsing.
			_priceRequest.Clear();
			_timeRequest.Clear();
			_priceParser.Parse(jsonData, _priceRequest);
			_timeParser.Parse(jsonData, _timeRequest);

			return new ResearchCostImmutableModel
			{
				CurrencyType = jsonData.StringtoEnum<CurrencyType>("CurrencyType"),
				InstantDiscount = jsonData.GetByKey("Instant Discount").TryFloat(0),
				Type = jsonData.StringtoEnum<ResearchType>("ResearchType"),
				Price = _priceRequest.ToDict(IntEqualityComparer.Default),
				Time = _timeRequest.ToDict(IntEqualityComparer.Default)
			};
		}
	}
}
