/*
 * Converts ArmyUnitTimeUpgradeMutableModel to and from JSON with one key per property, so
 * Serialize output reads back unchanged through Deserialize.
 */
using Assets.Scripts.serialization.universal;
using LitJson;

namespace jalnemex.strategy.army
{
	public class ArmyUnitTimeUpgradeMutableModelSerializer : ISerializer<ArmyUnitTimeUpgradeMutableModel>
	{
		private const string ID = "ID";
		private const string EntityId = "EntityId";
		private const string Level = "Level";

		public void Serialize(ArmyUnitTimeUpgradeMutableModel value, JsonData jsonData)
		{
			jsonData[ID] = value.ID;
			jsonData[EntityId] = value.EntityId;
			jsonData[Level] = value.Level;
		}

		/// <summary>
		/// Reads each field through GetByKey and TryInt, using the same key names Serialize writes.
		/// </summary>
		public ArmyUnitTimeUpgradeMutableModel Deserialize(JsonData jsonData)
		{
			return new ArmyUnitTimeUpgradeMutableModel()
			{
				ID =       jsonData.GetByKey(ID).TryInt(),
				EntityId = jsonData.GetByKey(EntityId).TryInt(),
				Level =    jsonData.GetByKey(Level).TryInt()
			};
		}
	}
}
