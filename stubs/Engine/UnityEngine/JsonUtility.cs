// Stand-in for UnityEngine.JsonUtility: JSON to and from the public fields of plain objects (System.Text.Json).
using System;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static T FromJson<T>(string json)
		{
			return (T)FromJson(json, typeof(T));
		}

		public static object FromJson(string json, Type type)
		{
			return string.IsNullOrEmpty(json) ? null : JsonSerializer.Deserialize(json, type, options);
		}

	}
}
