using System.Collections;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace jalnemex.strategy.scene
{
    /// <summary>
    /// Shows the loading UI, waits out the loading delay, then unloads the site's scene when it is
    /// loaded.
    /// </summary>
    public abstract class UnloadSiteCommand : Command
    {
        [Inject]
        public SceneService SceneService { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public SiteLoadingStartedSignal SiteLoadingStartedSignal { get; set; }

        [Inject]
        public ICoroutineRunner CoroutineRunner { get; set; }

        /// <summary>The name of the site's scene.</summary>
        protected abstract string SceneName { get; }

        public override void Execute()
        {
            if (SceneService.SceneLoaded(SceneName))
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
            if (SceneService.SceneLoaded(SceneName))
            {
                SceneManager.UnloadSceneAsync(SceneName);
            }
            else
            {
                Debug.LogError(SceneName + " already unloaded!");
            }

            Release();
        }
    }
}
