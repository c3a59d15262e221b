/*
 * Round-trips UnitTypeData through JSON with the keys ID, EntityType and Level.
 */
using Assets.Scripts.serialization.universal;
using jalnemex.strategy.entity;
using LitJson;

namespace jalnemex.strategy.army
{
	public class UnitTypeDataSerializer : ISerializer<UnitTypeData>
	{
		protected const string ID = "ID";
		protected const string EntityType = "EntityType";
		protected const string Level = "Level";

		public void Serialize(UnitTypeData value, JsonData jsonData)
		{
			jsonData[ID] = value.ID;
			// EntityType is stored as a number and cast back on read, so both sides depend on the
			// enum's numeric values.
			jsonData[EntityType] = (int) value.EntityType;
			jsonData[Level] = value.Level;
		}

		public UnitTypeData Deserialize(JsonData jsonData)
        {
            return new UnitTypeData
            {
	            ID =         jsonData.GetByKey(ID).TryInt(),
                EntityType = (EntityType) jsonData.GetByKey(EntityType).TryInt(),
                Level =      jsonData.GetByKey(Level).TryInt()
            };
        }
    }
}
