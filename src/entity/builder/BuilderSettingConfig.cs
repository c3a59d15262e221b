/*
 * Holds builder-wide settings: a free-finish window in seconds and the sets of entity types that
 * are constructed or upgraded instantly.
 */
namespace jalnemex.strategy.entity.builder {

	using System.Collections.Generic;
	using Assets.Scripts.serialization.universal;
	using currency;
	using jalnemex.core.pools;
	using LitJson;

	public class BuilderSettingConfig {
		/// <summary>
		/// The 300 default applies only to configs created directly, because Deserialize always
		/// overwrites it with the integer read from "freeFinishSeconds".
		/// </summary>
		public float FreeFinishSeconds = 300f;
		public HashSet<EntityType> InstantBuildings;
		public HashSet<EntityType> InstantUpgrades;
	}

	public class BuilderSettingConfigSerializer : ISerializer<BuilderSettingConfig> {
		public void Serialize(BuilderSettingConfig value, JsonData jsonData) {
			throw new System.NotSupportedException();
		}

		public BuilderSettingConfig Deserialize(JsonData jsonData) {
			// One pooled list serves both reads. It is cleared between them and freed only after
			// both sets are built, which works because each HashSet copies the elements it is
			// given.
			var upgrades = ListPool<EntityType>.Allocate();
			jsonData.GetByKey("instantUpgrades").StringToEnums(upgrades);
			var instantUpgrades = new HashSet<EntityType>(upgrades, EntityTypeEqualityComparer.Default);

			upgrades.Clear();
			jsonData.GetByKey("instantConstruction").StringToEnums(upgrades);

			var instantBuildings = new HashSet<EntityType>(upgrades, EntityTypeEqualityComparer.Default);
			ListPool<EntityType>.Free(ref upgrades);
			return new BuilderSettingConfig {
				FreeFinishSeconds = jsonData.GetByKey("freeFinishSeconds").TryInt(),
				InstantBuildings = instantBuildings,
				InstantUpgrades = instantUpgrades
			};
		}
	}
}
