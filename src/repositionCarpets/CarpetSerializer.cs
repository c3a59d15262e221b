/*
 * Builds a CarpetConfig from JSON by reading the "Carpet Path" and "Size" keys, leaving ID at its
 * default. Serializing always throws NotSupportedException, so this type only reads.
 */
using Assets.Scripts.serialization.universal;
using LitJson;

namespace jalnemex.strategy.repositionCarpets
{
    public class CarpetSerializer : ISerializer<CarpetConfig>
	{
		public void Serialize(CarpetConfig value, JsonData jsonData)
		{
			throw new System.NotSupportedException();
		}

		public CarpetConfig Deserialize(JsonData jsonData)
		{
			return new CarpetConfig
			{
				Path = jsonData.GetByKey("Carpet Path").TryString(),
				Size = jsonData.GetByKey("Size").TryInt()
            };
		}
	}
}
