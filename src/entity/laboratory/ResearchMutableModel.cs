/*
 * Holds the current level of one research type and converts it to and from JSON under the "Type"
 * and "Level" keys. Conversion goes through one shared serializer that is created on first use.
 */
using Assets.Scripts.serialization.universal;
using jalnemex.core;
using LitJson;

namespace jalnemex.strategy.entity.laboratory
{
	public class ResearchMutableModel : IHaveID
	{
		public int ID { get; set; }
		public ResearchType Type;
		public int Level;
	}

	public class
		ResearchMutableModelSerializer : ISerializer<ResearchMutableModel>
	{
		private static ResearchMutableModelSerializer _default;

		public static ResearchMutableModelSerializer Default =>
			_default ?? (_default = new ResearchMutableModelSerializer());

		private const string ResearchType = "Type";
		private const string Level = "Level";

		public void Serialize(ResearchMutableModel value, JsonData jsonData)
		{
			// The type is stored by its enum member name, and Deserialize parses that name back.
			jsonData[ResearchType] = value.Type.ToString();
			jsonData[Level] = value.Level;
		}

		public ResearchMutableModel Deserialize(JsonData jsonData)
		{
			return new ResearchMutableModel
			{
				Type = jsonData.StringtoEnum<ResearchType>(ResearchType),
				Level = jsonData.GetByKey(Level).TryInt()
			};
		}
	}
}
