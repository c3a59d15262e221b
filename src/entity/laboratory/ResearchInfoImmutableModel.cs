/*
 * Holds one research type's display data and reads it from a JSON row. The data is its name,
 * description, icon path, greyscale icon path (from the "GreyScale" column) and Increase flag.
 * Serialize writes nothing.
 */
using Assets.Scripts.serialization.universal;
using jalnemex.core;
using LitJson;
using UnityEngine;

namespace jalnemex.strategy.entity.laboratory
{
	public class ResearchInfoImmutableModel : IHaveID
	{
		public int ID { get; set; }
		public ResearchType Type;
		public string Name;
		public string Description;
		public string IconPath;
		public string GreyIconPath;
		public bool Increase;
	}

	public class
		ResearchInfoImmutableModelSerializer : ISerializer<ResearchInfoImmutableModel>
	{
		public void Serialize(ResearchInfoImmutableModel value, JsonData jsonData)
		{
		}

		public ResearchInfoImmutableModel Deserialize(JsonData jsonData)
		{
			return new ResearchInfoImmutableModel
			{
				Type = jsonData.StringtoEnum<ResearchType>("ResearchType"),
				Description = jsonData.GetByKey("Description").TryString(),
				Name = jsonData.GetByKey("Name").TryString(),
				IconPath = jsonData.GetByKey("Icon Path").TryString(),
				GreyIconPath = jsonData.GetByKey("GreyScale").TryString(),
				Increase = jsonData.GetByKey("Increase").TryBool()
			};
		}
	}
}
