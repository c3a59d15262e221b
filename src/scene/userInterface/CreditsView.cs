/*
 * Backs a credits panel with two actions. Pressing close hides the Credits UI state through
 * UIControllerNew, and pressing reset calls HttpService.ResetProfile. The mediator attaches both
 * button listeners in OnRegister and removes the same listeners in OnRemove.
 */
using jalnemex.strategy.http;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface {
    public class CreditsMediator : Mediator {
        [Inject]
        public CreditsView View { get; set; }
        
        [Inject]
        public UIControllerNew UIController { get; set; }
        
        [Inject]
        public HttpService HttpService { get; set; }
        
        public override void OnRegister() {
            View.CloseButton.onClick.AddListener(HandleClose);
            View.ResetButton.onClick.AddListener(HandleReset);
        }

        public override void OnRemove() {
            View.CloseButton.onClick.RemoveListener(HandleClose);
            View.ResetButton.onClick.RemoveListener(HandleReset);
        }

        private void HandleClose() {
            UIController.Hide(UserInterfaceStateType.Credits);
        }

        /// <summary>
        /// The panel stays open after the reset call; only the close button hides it.
        /// </summary>
        private void HandleReset() {
            HttpService.ResetProfile();
        }
    }

    public class CreditsView : View {
        [SerializeField] public Button CloseButton;
        [SerializeField] public Button ResetButton;
    }
}
