/*
 * Shows an account information popup whose texts depend on Selection.AccountInfoType, which the
 * mediator reads once when it registers. The mediator sends all three close buttons to one handler
 * that hides the AccountInfo UI state. It also forwards the view's ButtonClicked sound events to
 * PlaySoundTypeSignal. OnRemove detaches the same handlers. Selection must hold the wanted type
 * before the view registers, because the texts are never refreshed afterwards.
 */
using jalnemex.strategy.services;
using jalnemex.strategy.sound;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface {
    public class AccountInfoMediator : Mediator {
        [Inject]
        public AccountInfoView View { get; set; }
        
        [Inject]
        public Selection Selection { get; set; }
        
        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }
        
        public override void OnRegister() {
            View.BackgroundButton.onClick.AddListener(HandleClose);
            View.OkButton.onClick.AddListener(HandleClose);
            View.CloseButton.onClick.AddListener(HandleClose);
            View.ButtonClicked += HandleSound;

            // Every branch writes all three text fields, so no field keeps a value from an earlier
            // display. Any type not listed clears all three fields.
            switch (Selection.AccountInfoType) {
                case AccountInfoType.ValidateEmail:
                    View.SetTitle("Validate Email");
                    View.SetInfoDescription("An email has been sent. It includes a link you need to use to validate your Dune Wars Account.");
                    View.SetHowItWorksDescription(string.Empty);
                    break;
                
                case AccountInfoType.AccountCreated:
                    View.SetTitle("Account Created!");
                    View.SetInfoDescription("You have succesfully created Dune Wars Account<br> You receive 200 Rubies. Log into your account on any device.");
                    View.SetHowItWorksDescription(string.Empty);
                    break;
                
                
                case AccountInfoType.HowItWorks:
                    View.SetTitle("How it Works");
                    View.SetInfoDescription(string.Empty);
                    View.SetHowItWorksDescription("1) Base saved to your account <br>2) Play on multiple devices <br>3) ...... ....... ........ <br>4)...... ....... ........ <br>");
                    break;
                
                default:
                    View.SetTitle(string.Empty);
                    View.SetInfoDescription(string.Empty);
                    View.SetHowItWorksDescription(string.Empty);
                    break;
            }
        }
        
        /// <summary>
        /// Mirrors OnRegister one for one, so registering the same view again does not stack a
        /// second copy of each handler on its buttons.
        /// </summary>
        public override void OnRemove() {
            View.BackgroundButton.onClick.RemoveListener(HandleClose);
            View.OkButton.onClick.RemoveListener(HandleClose);
            View.CloseButton.onClick.RemoveListener(HandleClose);
            View.ButtonClicked -= HandleSound;
        }
        
        /// <summary>
        /// The backdrop, OK and close buttons all share this handler, so each of them simply hides
        /// the popup.
        /// </summary>
        private void HandleClose() {
            UIController.Hide(UserInterfaceStateType.AccountInfo);
        }
        
        private void HandleSound(UISoundType type) {
            PlaySoundTypeSignal.Dispatch(type);
        }
    }
	
    /// <summary>
    /// A passive view: the mediator fills its three text components, and SoundView provides the
    /// ButtonClicked event. The OnEnable and OnDisable overrides only call the base methods.
    /// </summary>
    public class AccountInfoView : SoundView {
        [SerializeField] public Button CloseButton;
        [SerializeField] public Button BackgroundButton;
        [SerializeField] public Button OkButton;

        [SerializeField] private TextMeshProUGUI _title;
        [SerializeField] private TextMeshProUGUI _infoDescription;
        [SerializeField] private TextMeshProUGUI _howItWorksDescription;
        
        protected override void OnEnable() {
            base.OnEnable();
        }
        
        protected override void OnDisable() {
            base.OnDisable();
        }

        /// <summary>
        /// The mediator passes strings containing &lt;br&gt; tags, which TextMeshPro renders as
        /// line breaks.
        /// </summary>
        public void SetTitle(string text) {
            _title.text = text;
        }

        public void SetInfoDescription(string text) {
            _infoDescription.text = text;
        }
        
        public void SetHowItWorksDescription(string text) {
            _howItWorksDescription.text = text;
        }
    }
}
