/*
 * Reads a SpeedupTokenConfig from one JSON row. The token type is parsed from the TokenType
 * column, time is read in seconds and the price in gems. Writing is not supported and throws.
 */
using System;
using Assets.Scripts.serialization.universal;
using LitJson;

namespace jalnemex.strategy.speedUpToken
{
	public class SpeedupTokenConfigSerializer : ISerializer<SpeedupTokenConfig>
	{
		public void Serialize(SpeedupTokenConfig value, JsonData jsonData)
		{
			throw new NotSupportedException();
		}

		public SpeedupTokenConfig Deserialize(JsonData jsonData)
		{
			return new SpeedupTokenConfig
			{
				
				Description = jsonData.GetByKey("Description").TryString(),
				Type = jsonData.StringtoEnum<SpeedUpTokenType>("TokenType"),
				Name = jsonData.GetByKey("Name").TryString(),
				Time = jsonData.GetByKey("Time(seconds)").TryFloat(),
				Price = jsonData.GetByKey("Price(gems)").TryInt()
			};
		}
	}
}
