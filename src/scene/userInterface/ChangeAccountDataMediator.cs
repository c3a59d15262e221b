using jalnemex.strategy.http;
using jalnemex.strategy.playerProfile;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// Changes the account's email and password; the current password must match the one
    /// stored. The form closes once the server accepts the update.
    /// </summary>
    public class ChangeAccountDataMediator : Mediator
    {
        [Inject] public ChangeAccountDataView View { get; set; }
        [Inject] public UIControllerNew UIController { get; set; }
        [Inject] public PlayerProfileModel PlayerProfileModel { get; set; }
        [Inject] public HttpUpdateAccount HttpUpdateAccount { get; set; }
        [Inject] public UpdateStatusSignal UpdateStatusSignal { get; set; }

        public override void OnRegister()
        {
            View.Loader.SetActive(false);
            View.Email.text = PlayerProfileModel.Email;
            View.SubmitButton.onClick.AddListener(HandleSubmit);
            View.CancelButton.onClick.AddListener(HandleClose);
            View.CloseButton.onClick.AddListener(HandleClose);
            View.BackgroundButton.onClick.AddListener(HandleClose);
            UpdateStatusSignal.AddListener(HandleUpdateStatus);
        }

        public override void OnRemove()
        {
            View.SubmitButton.onClick.RemoveListener(HandleSubmit);
            View.CancelButton.onClick.RemoveListener(HandleClose);
            View.CloseButton.onClick.RemoveListener(HandleClose);
            View.BackgroundButton.onClick.RemoveListener(HandleClose);
            UpdateStatusSignal.RemoveListener(HandleUpdateStatus);
        }

        /// <summary>
        /// A wrong current password, an empty email or a new password whose repeat differs sends
        /// nothing. An empty new password keeps the current one.
        /// </summary>
        private void HandleSubmit()
        {
            if (View.CurrentPassword.text != PlayerProfileModel.Password
                || string.IsNullOrEmpty(View.Email.text)
                || View.Password.text != View.PasswordRe.text)
            {
                return;
            }

            PlayerProfileModel.Email = View.Email.text;
            if (!string.IsNullOrEmpty(View.Password.text))
            {
                PlayerProfileModel.Password = View.Password.text;
            }

            View.Loader.SetActive(true);
            HttpUpdateAccount.Dispatch();
        }

        private void HandleUpdateStatus(bool updated)
        {
            View.Loader.SetActive(false);
            if (updated)
            {
                HandleClose();
            }
        }

        private void HandleClose()
        {
            UIController.Hide(UserInterfaceStateType.ChangeAccountData);
        }
    }
}
