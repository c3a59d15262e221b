/*
 * Reads an army research unlock row from JSON. It takes the EntityType column and every column
 * whose name matches the "Max Research Level (Level N)" pattern, using the captured N, parsed as
 * an int, as the key and the cell's integer as the value. Serialize writes nothing.
 */
using System.Collections.Generic;
using Assets.Scripts.serialization.universal;
using jalnemex.core;
using jalnemex.core.collections;
using jalnemex.core.serialization;
using JetBrains.Annotations;
using LitJson;
using UnityEngine;

namespace jalnemex.strategy.entity.laboratory
{
	public class ArmyResearchUnlockDataSerializer : ISerializer<ArmyResearchUnlockData>
	{
		private readonly KeyValueCsvParser parser;
		private readonly KeyValueCsvParser.Request<int, int> request;

		public ArmyResearchUnlockDataSerializer()
		{
			parser = new KeyValueCsvParser(@"Max Research Level \(Level (\d+)\)");

			request = new KeyValueCsvParser.Request<int, int>
			{
				Keys = new List<int>(),
				Values = new List<int>(),
				KeyParser = int.TryParse,
				ValueParser = (JsonData data, out int value) =>
				{
					// The value parser always reports success, so no column is skipped because of
					// its cell value.
					value = data.TryInt();
					return true;
				}
			};
		}

		public void Serialize(ArmyResearchUnlockData value, JsonData jsonData)
		{
		}

		public ArmyResearchUnlockData Deserialize(JsonData jsonData)
		{
			var value = new ArmyResearchUnlockData();

			// The same request and its key and value lists are shared by every Deserialize call,
			// so they are cleared before each row is read.
			request.Clear();

			value.EntityType = jsonData.StringtoEnum<EntityType>("EntityType");

			parser.Parse(jsonData, request);

			value.Levels = new ReadOnlyDictionary<int, int>(request.Keys, request.Values);

			return value;
		}
	}
}
