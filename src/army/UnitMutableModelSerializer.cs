/*
 * Saves and restores UnitRuntimeData as JSON. The integer IDs and building links go under fixed
 * keys, UnitType is stored as a number and the coordinate in its encoded form.
 */
using Assets.Scripts.serialization.universal;

namespace jalnemex.strategy.army
{
	public class UnitMutableModelSerializer : ISerializer<UnitRuntimeData>
	{
		protected const string ID = "id";
		protected const string EntityId = "entityId";
		protected const string MutableEntityID = "mutableEntityID";
		protected const string ContractId = "contractId";
		protected const string HomeBuilding = "homeBuilding";
		protected const string Coordinates = "coordinates";
		protected const string UnitType = "unittype";

		public void Serialize(UnitRuntimeData value, LitJson.JsonData jsonData)
		{
			jsonData[ID] = value.ID;
			jsonData[EntityId] = value.EntityId;
			jsonData[MutableEntityID] = value.MutableEntityID;
			jsonData[ContractId] = value.ContractId;
			jsonData[HomeBuilding] = value.HomeBuilding;

			// UnitType is stored as its numeric value, so changing the number of an existing enum
			// member changes how saved units read back.
			jsonData[UnitType] = (int) value.UnitType;

			// Encode here and TryCoordinate in Deserialize must agree on the same coordinate
			// format.
			jsonData[Coordinates] = value.Coordinate.Encode();
		}

		public UnitRuntimeData Deserialize(LitJson.JsonData jsonData)
		{
			return new UnitRuntimeData
			{
				ID = jsonData[ID].TryInt(),
				EntityId = jsonData[EntityId].TryInt(),
				MutableEntityID = jsonData[MutableEntityID].TryInt(),
				ContractId = jsonData[ContractId].TryInt(),
				HomeBuilding = jsonData[HomeBuilding].TryInt(),

				UnitType = (UnitType) jsonData.GetByKey(UnitType).TryInt(),

				Coordinate = jsonData[Coordinates].TryCoordinate(),
			};
		}
	}
}
