/*
 * Drives a prompt that offers to create an account or to log in. The mediator fills the login
 * bonus label from Config and forwards view sound events to PlaySoundTypeSignal. The backdrop and
 * close buttons only hide the prompt, create swaps it for the CreatesAccount screen, and the
 * have-account button swaps it for Login. OnRemove detaches exactly the handlers added in
 * OnRegister.
 */
using jalnemex.strategy.config;
using jalnemex.strategy.sound;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface {
    public class ForceCreateAccountMediator : Mediator {

        [Inject]
        public ForceCreateAccountView View { get; set; }
        
        [Inject]
        public UIControllerNew UIController { get; set; }
        
        [Inject]
        public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

        [Inject]
        public Config Config { get; set; }
        
        public override void OnRegister() {
            View.ButtonClicked += HandleSound;
            View.BackgroundButton.onClick.AddListener(HandleClose);
            View.CloseButton.onClick.AddListener(HandleClose);
            View.HaveAccountButton.onClick.AddListener(HandleHaveAccount);
            View.CreateAccountButton.onClick.AddListener(HandleCreateAccount);
            // Prefixes a plus sign, so a configured bonus of 200 shows as "+200"; the label is set
            // once per registration.
            View.SetLoginBonus($"+{Config.General.LoginBonus}");
            
        }
        
        public override void OnRemove() {
            View.ButtonClicked -= HandleSound;
            View.BackgroundButton.onClick.RemoveListener(HandleClose);
            View.CloseButton.onClick.RemoveListener(HandleClose);
            View.HaveAccountButton.onClick.RemoveListener(HandleHaveAccount);
            View.CreateAccountButton.onClick.RemoveListener(HandleCreateAccount);
        }
        
        /// <summary>
        /// UI UPDATES
        /// </summary>
        private void HandleClose() {
            UIController.Hide(UserInterfaceStateType.ForceCreateAccount);
        }
        
        /// <summary>
        /// Opens the registration screen before hiding this prompt, the reverse of the order used
        /// in HandleHaveAccount.
        /// </summary>
        private void HandleCreateAccount() {
            UIController.Show(UserInterfaceStateType.CreatesAccount);
            HandleClose();
        }

        private void HandleHaveAccount() {
            HandleClose();
            UIController.Show(UserInterfaceStateType.Login);
        }
        
        private void HandleSound(UISoundType type) {
            PlaySoundTypeSignal.Dispatch(type);
        }
    }


    /// <summary>
    /// Exposes its buttons and bonus label for the mediator to wire. The ButtonClicked event the
    /// mediator subscribes to comes from SoundView.
    /// </summary>
    public class ForceCreateAccountView : SoundView {
        [SerializeField] public Button CloseButton;
        [SerializeField] public Button BackgroundButton;
        [SerializeField] public Button HaveAccountButton;
        [SerializeField] public Button CreateAccountButton;
        
        [SerializeField] public TextMeshProUGUI LoginBonus;

        public void SetLoginBonus(string text) {
            LoginBonus.text = text;
        }
    }


}
