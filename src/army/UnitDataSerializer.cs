/*
 * Maps UnitData to and from JSON. Serialize writes the ID, the type name, the base speed and the
 * housing space. Deserialize reads those, plus a movement mask built from the matching columns and
 * a size vector.
 */
using Assets.Scripts.serialization.universal;
using jalnemex.core.serialization;
using jalnemex.strategy.ai.targeting;
using jalnemex.strategy.entity;
using LitJson;
using UnityEngine;
using LitJson;
using jalnemex.core.serialization;

namespace jalnemex.strategy.army
{
	public class UnitDataSerializer : ISerializer<UnitData>
	{
		protected const string ID = "id";
		protected const string Name = "name";
		protected const string Type = "type";
		protected const string BaseMovementSpeed = "baseMovementSpeed";
		protected const string HousingSpace = "housingSpace";
		/// <summary>
		/// Regular expression for column names such as "MovementMask 1"; the number group is
		/// optional.
		/// </summary>
		protected const string MovementDataMask = "^MovementMask (\\d+)?$";
		protected const string PrefabPath = "prefabPath";
		protected const string Size = "size";

		private RowCollectionCsvParser movementParser;

		public UnitDataSerializer() 
		{
			// The parser is built once per serializer and reused for every Deserialize call.
			movementParser = new RowCollectionCsvParser(MovementDataMask);
		}

		public void Serialize(UnitData value, JsonData jsonData) 
		{
			jsonData[ID] = value.ID;
			// The type is stored as its enum name, which Deserialize turns back into the enum with
			// StringtoEnum.
			jsonData[Type] = value.Type.ToString();
			jsonData[BaseMovementSpeed] = value.BaseMovementSpeed;
			jsonData[HousingSpace] = value.HousingSpace;
		}

		public UnitData Deserialize(JsonData jsonData) 
		{
			return new UnitData 
			{
				ID = jsonData[ID].TryInt(),
				Type = jsonData.StringtoEnum<EntityType>(Type),
				BaseMovementSpeed = jsonData[BaseMovementSpeed].TryFloat(),
				HousingSpace = jsonData[HousingSpace].TryInt(),
				MovementMask = jsonData.FillFlags<MovementMask>(movementParser),
				Size = jsonData.GetByKey(Size).TryVector2(),
			};
		}
	}
}
