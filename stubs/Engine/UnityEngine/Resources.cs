// Stand-in for UnityEngine.Resources: text assets are the files under the Resources folder next to the running
// assembly (tried with the extensions .txt, .json, .csv, .bytes, .xml, .yaml, then none); art is not rebuilt,
// so a sprite (and a sound's clip) is a blank placeholder named after its path and LoadAll of sprites finds none; a text the
// host registered with AddText stands in for the file at its path.
// A GameObject prefab is built from the prefab file at its path (<path>.prefab, see PrefabFile).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly string[] TextExtensions = { ".txt", ".json", ".csv", ".bytes", ".xml", ".yaml", "" };
		private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		// Host hook: the text of the file at path, as the host's build would ship it.
		public static void AddText(string path, string text)
		{
			loaded["text:" + path] = new TextAsset(Path.GetFileName(path), text, Encoding.UTF8.GetBytes(text));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path))
			{
				return null;
			}
			if (prefabs.TryGetValue(path, out var prefab) && !prefab.destroyed && systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
			{
				return prefab;
			}
			string prefabFile = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
			if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)) && File.Exists(prefabFile))
			{
				prefabs[path] = PrefabFile.Build(path, File.ReadAllText(prefabFile));
				return prefabs[path];
			}
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				var text = LoadText(path);
				if (text != null || systemTypeInstance == typeof(TextAsset))
				{
					return text;
				}
			}
			if (systemTypeInstance == typeof(Sprite))
			{
				return Cached("sprite:" + path, () => new Sprite { name = Path.GetFileName(path) });
			}
			if (systemTypeInstance == typeof(AudioClip))
			{
				return Cached("audio:" + path, () => new AudioClip { name = Path.GetFileName(path) });
			}
			return null;
		}

		// Only sprites are loaded this way, and art is not rebuilt: there are none.
		public static T[] LoadAll<T>(string path) where T : Object
		{
			return new T[0];
		}

		private static TextAsset LoadText(string path)
		{
			return (TextAsset)Cached("text:" + path, () =>
			{
				string root = Path.Combine(AppContext.BaseDirectory, "Resources");
				foreach (var extension in TextExtensions)
				{
					string file = Path.Combine(root, path + extension);
					if (File.Exists(file))
					{
						byte[] bytes = File.ReadAllBytes(file);
						string text = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true).ReadToEnd();
						return new TextAsset(Path.GetFileName(path), text, bytes);
					}
				}
				return null;
			});
		}

		private static Object Cached(string key, Func<Object> load)
		{
			if (loaded.TryGetValue(key, out var asset) && !ReferenceEquals(asset, null) && !asset.destroyed)
			{
				return asset;
			}
			asset = load();
			if (!ReferenceEquals(asset, null))
			{
				loaded[key] = asset;
			}
			return asset;
		}

		internal static void ResetResources()
		{
			loaded.Clear();
			prefabs.Clear();
		}
	}
}
