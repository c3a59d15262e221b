using jalnemex.strategy.scene.loading;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// The reload popup: the game is unloaded behind it, so the only way on is to reload.
    /// </summary>
    public class ReloadMediator : Mediator
    {
        [Inject]
        public ReloadView View { get; set; }

        [Inject]
        public ReloadGameSignal ReloadGameSignal { get; set; }

        public override void OnRegister()
        {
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
