/*
 * Reads UnitUnlockData from a row: the ID and Level columns, plus the entity types named in the
 * "Unlocked Entity N" columns. Only reading is supported.
 */
using Assets.Scripts.serialization.universal;
using jalnemex.core.serialization;
using jalnemex.strategy.entity;
using LitJson;

namespace jalnemex.strategy.army
{
	public class UnitUnlockDataSerializer : ISerializer<UnitUnlockData>
	{
		public const string ID = "ID";
		public const string Level = "Level";
		/// <summary>
		/// Matches "Unlocked Entity 1", "Unlocked Entity 2" and so on; here the number is required.
		/// </summary>
		public const string UnlockedEntity = "^Unlocked Entity (\\d+)$";
		
		private readonly RowCollectionCsvParser targetTypeParser;

		public UnitUnlockDataSerializer()
		{
			targetTypeParser = new RowCollectionCsvParser(UnlockedEntity);
		}

		public void Serialize(UnitUnlockData value, LitJson.JsonData jsonData)
		{
			throw new System.NotSupportedException();
		}

		public UnitUnlockData Deserialize(LitJson.JsonData jsonData)
        {
            return new UnitUnlockData
            {
	            ID =    jsonData.GetByKey(ID).TryInt(),
                Level = jsonData.GetByKey(Level).TryInt(),
                Units = jsonData.GetEnums<EntityType>(targetTypeParser)
            };
        }
	}
}
