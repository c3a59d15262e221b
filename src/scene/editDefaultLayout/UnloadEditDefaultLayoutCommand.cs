/*
 * Unloads the EditDefaultLayout scene if it is loaded. It shows the loading UI, announces that
 * site loading started, waits the service's loading delay, then starts an async unload. Retain and
 * Release keep the command alive across the coroutine.
 */
using System.Collections;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace jalnemex.strategy.scene.editDefaultLayout {
    public class UnloadEditDefaultLayoutCommand : Command {
        [Inject]
        public SceneService SceneService { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public SiteLoadingStartedSignal SiteLoadingStartedSignal { get; set; }

        [Inject]
        public ICoroutineRunner CoroutineRunner { get; set; }

        public override void Execute() {
            if (SceneService.SceneLoaded("EditDefaultLayout")) {
                Retain();
                CoroutineRunner.StartCoroutine(UnloadScene());
            }
        }

        private IEnumerator UnloadScene() {
            UIController.Show (UserInterfaceStateType.SceneLoading);
            SiteLoadingStartedSignal.Dispatch();

            yield return new WaitForSeconds(SceneService.GetLoadingDelay());

            // The scene is checked again because it may have been unloaded during the wait. In
            // that case only an error is logged.
            if (SceneService.SceneLoaded("EditDefaultLayout")) {
                SceneManager.UnloadSceneAsync("EditDefaultLayout");
            } else {
                Debug.LogError("SceneNames.EDIT_DEFAULT_LAYOUT already unloaded!");
            }

            // The unload is started but not awaited before the command is released.
            Release();
        }
    }
}
