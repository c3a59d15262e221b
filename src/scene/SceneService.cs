using System.Collections.Generic;
using jalnemex.strategy.strings;
using UnityEngine.SceneManagement;

namespace jalnemex.strategy.scene
{
	/// <summary>
	/// Answers which scenes are in the build and loaded, and holds the loading screen's delay and
	/// the player's request to cancel the loading.
	/// </summary>
	public class SceneService
	{
		private const float LOADING_DELAY = 0.5f;

		private static readonly List<string> BuildScenes = new List<string>
		{
			SceneNames.LOADING,
			SceneNames.HOME_SITE,
			SceneNames.BATTLE_SITE,
			SceneNames.SINGLE_PLAYER_BATTLE_SITE,
			SceneNames.EDIT_DEFAULT_LAYOUT,
			SceneNames.EDIT_SITE_LAYOUT,
			SceneNames.TEST
		};

		public bool CancelLoading { get; set; }

		public bool SceneLoaded(string sceneName)
		{
			return SceneManager.GetSceneByName(sceneName).isLoaded;
		}

		public List<string> GetBuildSceneList()
		{
			return BuildScenes;
		}

		public float GetLoadingDelay()
		{
			return LOADING_DELAY;
		}
	}
}
