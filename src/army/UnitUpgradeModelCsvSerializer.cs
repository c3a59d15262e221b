/*
 * Reads training-time rows into ArmyUnitTimeUpgradeImmutableModel: the ID, the entity type looked
 * up by name, and the training time in seconds as a float.
 */
using Assets.Scripts.serialization.universal;
using jalnemex.strategy.entity;
using LitJson;

namespace jalnemex.strategy.army
{
	public class UnitUpgradeModelCsvSerializer : ISerializer<ArmyUnitTimeUpgradeImmutableModel>
	{
		protected const string ID = "ID";
		protected const string EntityType = "EntityType";
		/// <summary>
		/// The column header must match this text exactly, including the unit in parentheses.
		/// </summary>
		protected const string TrainingTime = "Training Time(seconds)";

		/// <summary>
		/// A private EnumParser instance, where UnitPriceDataSerializer uses EnumParser.Default
		/// instead.
		/// </summary>
		private EnumParser _enumParser;

		public UnitUpgradeModelCsvSerializer()
		{
			_enumParser = new EnumParser();
		}

		public void Serialize(ArmyUnitTimeUpgradeImmutableModel value, JsonData jsonData)
		{
		}

		public ArmyUnitTimeUpgradeImmutableModel Deserialize(LitJson.JsonData jsonData)
		{
			return new ArmyUnitTimeUpgradeImmutableModel()
			{
				TrainingTimeSec = jsonData.GetByKey(TrainingTime).TryFloat(),
				ID = jsonData.GetByKey(ID).TryInt(),
				EntityType = _enumParser.GetEnumElementFromName<EntityType>(jsonData.GetByKey(EntityType).ToString())
			};
		}
	}
}
