/*
 * Switches the UI to the Home state when the menu view's game button signal fires; the listener is
 * added on register and removed on remove.
 */
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class MenuMediator : Mediator
    {
        [Inject]
        public MenuView view { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        public override void OnRegister()
        {
            this.view.GameButtonClicked.AddListener(this.OnGameButtonClicked);
        }

        public override void OnRemove()
        {
            this.view.GameButtonClicked.RemoveListener(this.OnGameButtonClicked);
        }

        private void OnGameButtonClicked()
        {
            this.UIController.Switch(UserInterfaceStateType.Home);
        }
    }
}
