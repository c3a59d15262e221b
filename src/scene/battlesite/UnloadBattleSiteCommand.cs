using System.Collections;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace jalnemex.strategy.scene.battlesite
{
    /// <summary>
    /// Shows the loading UI, waits out the loading delay, then unloads the BattleSite scene when it
    /// is loaded.
    /// </summary>
    public class UnloadBattleSiteCommand : Command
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
            if (SceneService.SceneLoaded("BattleSite"))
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
            if (SceneService.SceneLoaded("BattleSite"))
            {
                SceneManager.UnloadSceneAsync("BattleSite");
            }
            else
            {
                Debug.LogError("SceneNames.BATTLE_SITE already unloaded!");
            }

            Release();
        }
    }
}
