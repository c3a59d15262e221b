/*
 * Converts collectors to and from a JSON array of objects with ID, CurrencyType, ProducedAmount,
 * CollectionTimestamp and StateType keys. Enums and the timestamp are written as strings and read
 * back with Enum.Parse and DateTime.Parse. Reading turns the array into a dictionary keyed by each
 * collector's ID.
 */
using System;
using System.Collections.Generic;
using LitJson;
using jalnemex.strategy.currency;
using Assets.Scripts.serialization.universal;
using System.Text;

namespace jalnemex.strategy.entity.collector
{
    public class CollectorSerializer
    {
		public const string Key_ID = "ID";
		public const string Key_CurrencyType = "CurrencyType";
		public const string Key_ProducedAmount = "ProducedAmount";
		public const string Key_CollectionTimestamp = "CollectionTimestamp";
		public const string Key_StateType = "StateType";

		public CollectorSerializer()
		{
		}

		public string Serialize(Dictionary<int, CollectorMutableModel> instances)
		{
			StringBuilder saveDataBuilder = new StringBuilder();

			JsonWriter writer = new JsonWriter(saveDataBuilder);
			// A single JsonData is reused for every collector and cleared after it is written, so
			// no keys carry over into the next object.
			JsonData tempData = new JsonData();

			writer.WriteArrayStart();
			foreach(KeyValuePair<int, CollectorMutableModel> entry in instances)
			{
				SerializeModel(entry.Value, tempData);
                tempData.ToJson(writer);
				tempData.Clear();
			}
			writer.WriteArrayEnd();

			return saveDataBuilder.ToString();
		}

		public void SerializeModel(CollectorMutableModel instance, JsonData data)
		{
			data[Key_ID] = instance.ID;
			data[Key_CurrencyType] = instance.CurrencyType.ToString();
			data[Key_ProducedAmount] = instance.ProducedAmount;
			// Written in the default ToString format; DeserializeModel reads it back with
			// DateTime.Parse, so both sides depend on the same culture settings.
			data[Key_CollectionTimestamp] = instance.CollectionTimestamp.ToString();
			data[Key_StateType] = instance.StateType.ToString();
		}

		public Dictionary<int, CollectorMutableModel> Deserialize(string input)
		{
			JsonData allData = JsonMapper.ToObject(input);

			return Deserialize(allData);
		}

		public Dictionary<int, CollectorMutableModel> Deserialize(LitJson.JsonData jsonData)
		{
			Dictionary<int, CollectorMutableModel> instances = new Dictionary<int, CollectorMutableModel>();

			for (int i = 0; i < jsonData.Count; ++i)
			{
				CollectorMutableModel instance = DeserializeModel(jsonData[i]);
				// Add throws ArgumentException if the saved array repeats an ID.
				instances.Add(instance.ID, instance);
			}

			return instances;
		}

		public CollectorMutableModel DeserializeModel(JsonData data)
		{
			CollectorMutableModel instance = new CollectorMutableModel(data[Key_ID].TryInt(0), (CurrencyType) Enum.Parse(typeof(CurrencyType), data[Key_CurrencyType].TryString()));

			string parseInput = data[Key_CollectionTimestamp].TryString();

			// An empty timestamp sets the collection time to now instead of reaching
			// DateTime.Parse, which would throw on it.
			if (parseInput != string.Empty)
			{
				instance.CollectionTimestamp = DateTime.Parse(parseInput);
			}
			else
			{
				instance.CollectionTimestamp = DateTime.Now;
			}

			instance.ProducedAmount = data[Key_ProducedAmount].TryInt(0);
			// Enum.Parse throws if the stored name is not a CollectorStateType member.
			instance.StateType = (CollectorStateType) Enum.Parse(typeof(CollectorStateType), data[Key_StateType].TryString());

			return instance;
		}
    }
}
