/*
 * Describes one configured animation, pairing a resource path with an AnimationType under an ID,
 * and builds such entries from JSON data.
 */
using System;
using Assets.Scripts.serialization.universal;
using jalnemex.core;
using jalnemex.core.persistance;
using LitJson;
using UnityEngine;

namespace jalnemex.strategy.animation
{
	public class AnimationModel : IHaveID
	{
		public string Path;
		public AnimationType Type;

		public int ID { get; set; }
	}

	public class AnimationModelSerializer : ISerializer<AnimationModel>
	{
		public void Serialize(AnimationModel value, JsonData jsonData)
		{
		}

		/// <summary>
		/// Reads the "path" and "type" keys; ID is left at its default.
		/// </summary>
		public AnimationModel Deserialize(JsonData jsonData)
		{
			return new AnimationModel()
			{
				Path = jsonData.GetByKey("path").TryString(),
				Type = jsonData.StringtoEnum<AnimationType>("type")
			};
		}
	}
}
