/*
 * Turns CSV text into a map from entity ID to loot model. Each row is parsed into its own
 * single-currency model, and rows that share an ID are merged into the first model seen for that
 * ID.
 */
using jalnemex.strategy.serialization;
using System.Collections.Generic;

namespace jalnemex.strategy.entity.loot
{
	public class EntityLootMutableSetModelDeserializer : IDeserializer<Dictionary<int, EntityLootMutableModel>, string>
	{
		#region Dependencies

		[Inject]
		public CSVFileParserService CSVFileParserService { get; set; }

		[Inject]
		public IDeserializer<EntityLootMutableModel, string[]> EntityLootMutableModelDeserializer { get; set; }

		#endregion

		public Dictionary<int, EntityLootMutableModel> Deserialize(string data)
		{
			var retVal = new Dictionary<int, EntityLootMutableModel>();
			Deserialize(data, retVal);
			return retVal;
		}

		public void Deserialize(string data, Dictionary<int, EntityLootMutableModel> instance)
		{
			List<string[]> dataCollection = CSVFileParserService.GetRowDataListFromDataString(data, false);

			EntityLootMutableModel model;
			foreach (string[] t in dataCollection)
			{
				model = EntityLootMutableModelDeserializer.Deserialize(t);
				if (!instance.ContainsKey(model.ID))
				{
					instance.Add(model.ID, model);
				}
				else
                {
					// Merging uses Dictionary.Add, so a currency repeated across rows for the same
					// ID throws here, whereas the row deserializer logs an error instead.
					foreach( var pair in model.Currencies )
                    {
						instance[model.ID].Currencies.Add(pair.Key, pair.Value);
                    }

                }
			}
		}
	}
}
