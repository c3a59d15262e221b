/*
 * Loads the EditDefaultLayout scene additively, but only when it is not loaded yet and appears in
 * the build list. Afterwards it swaps the UI from the loading screen to the layout editor. Retain
 * keeps the command alive across the coroutine until Release.
 */
using strange.extensions.command.impl;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine;
using jalnemex.strategy.scene.userInterface;

namespace jalnemex.strategy.scene.editDefaultLayout {
    public class LoadEditDefaultLayoutCommand : Command {
        [Inject]
        public SceneService SceneService { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public ICoroutineRunner CoroutineRunner { get; set; }

        public override void Execute() {
            if (!SceneService.SceneLoaded("EditDefaultLayout") && SceneService.GetBuildSceneList().Contains("EditDefaultLayout")) {
                Retain();
                CoroutineRunner.StartCoroutine(LoadScene());
            }
        }

        private IEnumerator LoadScene() {
            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("EditDefaultLayout", LoadSceneMode.Additive);

            while (!asyncLoad.isDone) {
                yield return null;
            }

			// Two extra frames pass after loading completes, so the new scene's objects have run a
			// frame before the UI switches.
			yield return null;
			yield return null;

			UIController.Hide (UserInterfaceStateType.SceneLoading);
			UIController.Switch (UserInterfaceStateType.LayoutEdit);

            Release();
        }
    }
}
