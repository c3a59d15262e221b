/*
 * Config row holding a builder count with its price, currency and time, exposed to config lookups
 * as a Builder entity whose Level is Count.
 */
namespace jalnemex.strategy.entity.builder {

	using core;
	using currency;

	public class BuilderConfigEntry : jalnemex.core.IHaveID, IConfigEntity {
		public int Count;
		public CurrencyType CurrencyType;
		public int Price;
		public float Time;
		
		public ConfigEntity Get() {
			ConfigEntity output = new ConfigEntity();
			output.Type = ConfigEntityType.Builder;
			output.Level = Count;
			return output;
		}

		public int ID { get; set; }
	}
}
