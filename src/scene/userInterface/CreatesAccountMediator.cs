/*
 * Drives the account-creation popup. It validates the form, copies the credentials into
 * PlayerProfileModel and dispatches HttpRegister, then waits for RegisterStatusSignal. The loader
 * stays visible from dispatch until a status arrives. On success the popup hides and the
 * AccountInfo screen opens with Selection set to the account-created variant; on failure the form
 * stays open for another try. Cancel, close and the background all just hide the popup.
 */
using jalnemex.strategy.config;
using jalnemex.strategy.http;
using jalnemex.strategy.playerProfile;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// Registers an email account for this profile. On success the form closes and the
    /// account-created notice opens.
    /// </summary>
    public class CreatesAccountMediator : Mediator
    {
        [Inject] public CreatesAccountView View { get; set; }
        [Inject] public UIControllerNew UIController { get; set; }
        [Inject] public PlayerProfileModel PlayerProfileModel { get; set; }
        [Inject] public Selection Selection { get; set; }
        [Inject] public Config Config { get; set; }
        [Inject] public HttpRegister HttpRegister { get; set; }
        [Inject] public RegisterStatusSignal RegisterStatusSignal { get; set; }

        public override void OnRegister()
        {
            View.Loader.SetActive(false);
            // The login bonus from config is shown on the form before the player registers.
            View.SetBonusValue(Config.General.LoginBonus);
            View.RegisterButton.onClick.AddListener(HandleRegister);
            View.PolicyButton.onClick.AddListener(HandlePolicy);
            View.CancelButton.onClick.AddListener(HandleClose);
            View.CloseButton.onClick.AddListener(HandleClose);
            View.BackgroundButton.onClick.AddListener(HandleClose);
            // The status listener stays attached for the mediator's whole life and is only dropped
            // in OnRemove.
            RegisterStatusSignal.AddListener(HandleRegisterStatus);
        }

        public override void OnRemove()
        {
            View.RegisterButton.onClick.RemoveListener(HandleRegister);
            View.PolicyButton.onClick.RemoveListener(HandlePolicy);
            View.CancelButton.onClick.RemoveListener(HandleClose);
            View.CloseButton.onClick.RemoveListener(HandleClose);
            View.BackgroundButton.onClick.RemoveListener(HandleClose);
            RegisterStatusSignal.RemoveListener(HandleRegisterStatus);
        }

        /// <summary>
        /// An empty email or password, or a repeat that differs, sends nothing.
        /// </summary>
        private void HandleRegister()
        {
            var email = View.RegisterEmail.text;
            var password = View.RegisterPassword.text;
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password) || password != View.RegisterPasswordRe.text)
            {
                return;
            }

            // HttpRegister takes no arguments, so the credentials reach it only through the
            // profile model set here, before dispatch.
            PlayerProfileModel.Email = email;
            PlayerProfileModel.Password = password;
            View.Loader.SetActive(true);
            HttpRegister.Dispatch();
        }

        private void HandleRegisterStatus(bool registered)
        {
            // The loader is hidden on any status, so a failed attempt returns the form to an
            // editable state with its fields untouched.
            View.Loader.SetActive(false);
            if (registered)
            {
                // Selection is set before Show, so the AccountInfo screen can read the
                // account-created type as it opens.
                HandleClose();
                Selection.AccountInfoType = AccountInfoType.AccountCreated;
                UIController.Show(UserInterfaceStateType.AccountInfo);
            }
        }

        private void HandlePolicy()
        {
            UIController.Show(UserInterfaceStateType.Privacy);
        }

        private void HandleClose()
        {
            UIController.Hide(UserInterfaceStateType.CreatesAccount);
        }
    }
}
