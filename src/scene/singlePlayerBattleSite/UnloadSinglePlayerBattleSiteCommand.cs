using System.Collections;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace jalnemex.strategy.scene.singlePlayerBattleSite
{
    /// <summary>
    /// Shows the loading UI, waits out the loading delay, then unloads the SinglePlayerBattleSite
    /// scene when it is loaded.
    /// </summary>
    public class UnloadSinglePlayerBattleSiteCommand : Command
    {
        [Inject]
        public SceneService SceneService { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public SiteLoadingStartedSignal SiteLoadingStartedSignal { get; set; }

        [Inject]
        public ICoroutineRunner CoroutineRunner { get; set; }

        public override void Execute()
        {
            if (SceneService.SceneLoaded("SinglePlayerBattleSite"))
            {
                Retain();
                CoroutineRunner.StartCoroutine(UnloadScene());
            }
        }

        private IEnumerator UnloadScene()
        {
            UIController.Show(UserInterfaceStateType.SceneLoading);
            SiteLoadingStartedSignal.Dispatch();

            yield return new WaitForSeconds(SceneService.GetLoadingDelay());

            // The scene may have been unloaded by another command during the wait.
            if (SceneService.SceneLoaded("SinglePlayerBattleSite"))
            {
                SceneManager.UnloadSceneAsync("SinglePlayerBattleSite");
            }
            else
            {
                Debug.LogError("SceneNames.SINGLE_PLAYER_BATTLE_SITE already unloaded!");
            }

            Release();
        }
    }
}
