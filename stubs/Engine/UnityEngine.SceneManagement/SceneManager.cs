// Stand-in for UnityEngine.SceneManagement.SceneManager. Unity scenes are not written: the player sets
// SceneBuilder, which builds the root GameObject of a scene by name; LoadScene calls it and records the roots
// made meanwhile as the scene's, UnloadSceneAsync destroys them. The async forms complete on the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Host hook: builds the roots of the named scene (the returned root, and any other root made meanwhile).
		public static Func<string, GameObject> SceneBuilder;

		private static readonly List<SceneData> scenes = new List<SceneData>();
		private static SceneData activeScene;
		private static SceneData loadingScene;
		private static SceneData dontDestroyOnLoadScene;

		public static Scene GetActiveScene()
		{
			return new Scene(ActiveData);
		}

		public static Scene GetSceneByName(string name)
		{
			foreach (var scene in scenes)
			{
				if (scene.name == name)
				{
					return new Scene(scene);
				}
			}
			return new Scene(null);
		}

		/// <summary>
		/// The scene is built and loaded at once, inside this call, so code that follows already
		/// sees it; Unity finishes a LoadScene only in the next frame.
		/// </summary>
		public static void LoadScene(string sceneName)
		{
			Load(sceneName, LoadSceneMode.Single);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			Load(sceneName, mode);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			return new AsyncOperation(() => Load(sceneName, mode));
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			return UnloadSceneAsync(GetSceneByName(sceneName));
		}

		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			if (scene.data == null || !scene.data.isLoaded)
			{
				return null;
			}
			return new AsyncOperation(() => Unload(scene.data));
		}

		private static SceneData ActiveData
		{
			get
			{
				if (activeScene == null)
				{
					activeScene = new SceneData("Untitled") { isLoaded = true };
					scenes.Add(activeScene);
				}
				return activeScene;
			}
		}

		private static void Load(string sceneName, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (var old in scenes.ToArray())
				{
					Unload(old);
				}
			}
			// A name that SceneBuilder does not know still gives a new loaded scene, empty when
			// the builder returns null, where Unity logs an error and loads nothing.
			var data = new SceneData(sceneName);
			scenes.Add(data);
			if (mode == LoadSceneMode.Single || activeScene == null)
			{
				activeScene = data;
			}
			var previousLoading = loadingScene;
			loadingScene = data;
			EngineLoop.SuspendActivation();
			try
			{
				var root = SceneBuilder?.Invoke(sceneName);
				if (!ReferenceEquals(root, null) && ReferenceEquals(root.transform.parentTransform, null) && root.sceneData != data)
				{
					root.transform.Detach();
					AddRoot(root, data);
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				loadingScene = previousLoading;
				data.isLoaded = true;
				EngineLoop.ResumeActivation(null);
			}
		}

		private static void Unload(SceneData data)
		{
			if (!scenes.Contains(data) || data == dontDestroyOnLoadScene)
			{
				return;
			}
			foreach (var root in data.roots.ToArray())
			{
				Object.DestroyImmediate(root);
			}
			data.isLoaded = false;
			scenes.Remove(data);
			if (activeScene == data)
			{
				activeScene = null;
				foreach (var scene in scenes)
				{
					if (scene != dontDestroyOnLoadScene)
					{
						activeScene = scene;
						break;
					}
				}
			}
		}

		// --- engine bookkeeping ---

		internal static void AddRoot(GameObject go)
		{
			AddRoot(go, null);
		}

		internal static void AddRoot(GameObject go, SceneData scene)
		{
			if (go.isAsset)
			{
				return;
			}
			if (scene == null || !scene.isLoaded && scene != loadingScene)
			{
				scene = loadingScene ?? ActiveData;
			}
			go.sceneData = scene;
			scene.roots.Add(go);
		}

		internal static void MoveToDontDestroyOnLoad(Object target)
		{
			var go = target is Component c ? c.gameObject : target as GameObject;
			if (ReferenceEquals(go, null) || go.destroyed)
			{
				return;
			}
			go = go.transform.root.gameObject;
			if (dontDestroyOnLoadScene == null)
			{
				dontDestroyOnLoadScene = new SceneData("DontDestroyOnLoad") { isLoaded = true };
			}
			go.transform.Detach();
			go.sceneData = dontDestroyOnLoadScene;
			dontDestroyOnLoadScene.roots.Add(go);
		}

		// The roots of every loaded scene (and of DontDestroyOnLoad), in order.
		internal static List<GameObject> AllRoots()
		{
			var result = new List<GameObject>();
			foreach (var scene in scenes)
			{
				result.AddRange(scene.roots);
			}
			if (dontDestroyOnLoadScene != null)
			{
				result.AddRange(dontDestroyOnLoadScene.roots);
			}
			return result;
		}

		internal static void ResetScenes()
		{
			scenes.Clear();
			activeScene = null;
			loadingScene = null;
			dontDestroyOnLoadScene = null;
		}
	}
}
