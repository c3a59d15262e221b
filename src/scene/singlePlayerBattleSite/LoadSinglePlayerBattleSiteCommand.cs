using System.Collections;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace jalnemex.strategy.scene.singlePlayerBattleSite
{
    /// <summary>
    /// Loads the SinglePlayerBattleSite scene additively, only when it is not loaded yet and is
    /// listed among the build scenes, then switches the UI to the single-player battle.
    /// </summary>
    public class LoadSinglePlayerBattleSiteCommand : Command
    {
        [Inject]
        public SceneService SceneService { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public ICoroutineRunner CoroutineRunner { get; set; }

        public override void Execute()
        {
            if (!SceneService.SceneLoaded("SinglePlayerBattleSite") && SceneService.GetBuildSceneList().Contains("SinglePlayerBattleSite"))
            {
                Retain();
                CoroutineRunner.StartCoroutine(LoadScene());
            }
        }

        private IEnumerator LoadScene()
        {
            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("SinglePlayerBattleSite", LoadSceneMode.Additive);

            while (!asyncLoad.isDone)
            {
                yield return null;
            }

            // Two frames pass so the scene's objects start before the UI switches.
            yield return null;
            yield return null;

            UIController.Hide(UserInterfaceStateType.SceneLoading);
            UIController.Switch(UserInterfaceStateType.SinglePlayerBattle);

            Release();
        }
    }
}
