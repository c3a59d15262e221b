/*
 * One speed-up token config row. Time is the number of seconds a token removes. Get identifies the
 * row as a SpeedupToken config with the token type as its subtype.
 */
using jalnemex.core;
using jalnemex.strategy.core;

namespace jalnemex.strategy.speedUpToken
{
	public class SpeedupTokenConfig : IHaveID, IConfigEntity
	{
		public int ID { get; set; }
		
		public string Description;
		public string Name;
		public int Price;
		public SpeedUpTokenType Type;
		public float Time;
		
		public ConfigEntity Get()
		{
			return new ConfigEntity{
				Type = ConfigEntityType.SpeedupToken,
				SubType = (int)Type
			};
		}
	}
}
