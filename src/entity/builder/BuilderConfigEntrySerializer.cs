/*
 * Builds a BuilderConfigEntry from a JSON row; serialization is unsupported and throws.
 */
namespace jalnemex.strategy.entity.builder {

	using Assets.Scripts.serialization.universal;
	using currency;
	using LitJson;

	public class BuilderConfigEntrySerializer : ISerializer<BuilderConfigEntry> {
		public void Serialize(BuilderConfigEntry value, JsonData jsonData) {
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Time is read from the "Time (min)" field, so it holds minutes as stored; the other
		/// fields use their plain key names.
		/// </summary>
		public BuilderConfigEntry Deserialize(JsonData jsonData) {
			return new BuilderConfigEntry {
				Count = jsonData.GetByKey("Count").TryInt(),
				CurrencyType = jsonData.StringtoEnum<CurrencyType>("CurrencyType"),
				Price = jsonData.GetByKey("Price").TryInt(),
				Time = jsonData.GetByKey("Time (min)").TryFloat()
			};
		}
	}
}
