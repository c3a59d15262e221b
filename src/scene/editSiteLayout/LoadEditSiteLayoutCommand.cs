/*
 * Loads the EditSiteLayout scene additively, but only if it is not loaded and appears in the build
 * list, then replaces the loading UI with the layout editor. Retain keeps the command alive until
 * the coroutine calls Release.
 */
using strange.extensions.command.impl;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine;
using jalnemex.strategy.scene.userInterface;

namespace jalnemex.strategy.scene.editSiteLayout {
    public class LoadEditSiteLayoutCommand : Command {
        [Inject]
        public SceneService SceneService { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public ICoroutineRunner CoroutineRunner { get; set; }

        public override void Execute() {
            if (!SceneService.SceneLoaded("EditSiteLayout") && SceneService.GetBuildSceneList().Contains("EditSiteLayout")) {
                Retain();
                CoroutineRunner.StartCoroutine(LoadScene());
            }
        }

        private IEnumerator LoadScene() {
            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("EditSiteLayout", LoadSceneMode.Additive);

            while (!asyncLoad.isDone) {
                yield return null;
            }

			// Two more frames pass after loading completes, so the scene has run a frame before
			// the UI switches.
			yield return null;
			yield return null;

			UIController.Hide (UserInterfaceStateType.SceneLoading);
			UIController.Switch (UserInterfaceStateType.LayoutEdit);

            Release();
        }
    }
}
