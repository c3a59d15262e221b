/*
 * Holds one research type's improvement percentages by level and reads them from a JSON row. Every
 * column named like "Improvement %(Lvl N)" is taken, with N as the key. Serialize writes nothing.
 */
using Assets.Scripts.serialization.universal;
using jalnemex.core;
using jalnemex.core.collections;
using LitJson;
using jalnemex.core.serialization;
using jalnemex.strategy.scene.userInterface;
using UnityEngine;

namespace jalnemex.strategy.entity.laboratory
{
	public class ResearchImprovementImmutableModel : IHaveID
	{
		public int ID { get; set; }
		public ResearchType Type;
		public IReadOnlyDictionary<int, float> Improvement;

		public float GetMaxImprovement()
		{
			// Returns the value stored at the highest level key, which need not be the largest
			// value.
			return Improvement.GetByMaxKey();
		}
	}

	public class
		ResearchImprovementImmutableModelSerializer : ISerializer<ResearchImprovementImmutableModel>
	{
		private KeyValueCsvParser _improvementParser;
		private KeyValueCsvParser.Request<int, float> _request;

		public ResearchImprovementImmutableModelSerializer()
		{
			_improvementParser = new KeyValueCsvParser(@"Improvement %\(Lvl (\d+)\)");
			_request = new KeyValueCsvParser.Request<int, float>
			{
				KeyParser = int.TryParse,
				ValueParser = JsonDataExtensions.TryParseFloat
			};
		}

		public void Serialize(ResearchImprovementImmutableModel value, JsonData jsonData)
		{
		}

		public ResearchImprovementImmutableModel Deserialize(JsonData jsonData)
		{
			// The shared request is cleared first, so one row's levels don't mix into the next
			// row.
			_request.Clear();

			_improvementParser.Parse(jsonData, _request);

			return new ResearchImprovementImmutableModel
			{
				Type = jsonData.StringtoEnum<ResearchType>("ResearchType"),
				Improvement = _request.ToDict(IntEqualityComparer.Default)
			};
		}
	}
}
