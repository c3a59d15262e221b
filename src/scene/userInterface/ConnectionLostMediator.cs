/*
 * Runs the connection-lost popup: the reload and background buttons both dispatch
 * ReloadGameSignal, and OnRemove removes those two listeners.
 */
using jalnemex.strategy.scene.loading;
using strange.extensions.mediation.impl;
using UnityEngine.SceneManagement;

namespace jalnemex.strategy.scene.userInterface
{
    public class ConnectionLostMediator : Mediator
    {
        [Inject]
        public ConnectionLostView View { get; set; }

        [Inject]
        public ReloadGameSignal ReloadGameSignal { get; set; }

        public override void OnRegister()
        {
            // Unloads the scene named Loading when it is currently loaded; UnloadSceneAsync
            // returns before the unload finishes and is not awaited here.
            if (SceneManager.GetSceneByName("Loading").isLoaded)
                SceneManager.UnloadSceneAsync("Loading");

            View.ReloadButton.onClick.AddListener(HandleReload);
            View.BackgroundButton.onClick.AddListener(HandleReload);
        }

        public override void OnRemove()
        {
            View.ReloadButton.onClick.RemoveListener(HandleReload);
            View.BackgroundButton.onClick.RemoveListener(HandleReload);
        }

        private void HandleReload()
        {
            ReloadGameSignal.Dispatch();
        }
    }
}
