/*
 * Runs the login popup, which switches between a login panel and a forgot-password panel inside
 * one view. Login copies the credentials into PlayerProfileModel, shows the loader and dispatches
 * HttpLoginEmail, then waits for LoginStatusSignal. Success hides the popup and fires
 * ReloadGameSignal. The reset request is sent without waiting for any reply. All listeners are
 * added in OnRegister and removed in OnRemove.
 */
using jalnemex.strategy.http;
using jalnemex.strategy.playerProfile;
using jalnemex.strategy.scene.loading;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// Logs into an email account, or asks for a password reset. A successful login reloads the
    /// game, so the account's profile is loaded in place of this device's.
    /// </summary>
    public class LoginMediator : Mediator
    {
        [Inject] public LoginView View { get; set; }
        [Inject] public UIControllerNew UIController { get; set; }
        [Inject] public PlayerProfileModel PlayerProfileModel { get; set; }
        [Inject] public HttpLoginEmail HttpLoginEmail { get; set; }
        [Inject] public HttpForgotPassword HttpForgotPassword { get; set; }
        [Inject] public LoginStatusSignal LoginStatusSignal { get; set; }
        [Inject] public ReloadGameSignal ReloadGameSignal { get; set; }

        public override void OnRegister()
        {
            View.Loader.SetActive(false);
            // The popup always opens on the login panel, whichever panel was showing when it was
            // last closed.
            ShowLoginPanel();
            View.LoginButton.onClick.AddListener(HandleLogin);
            View.OpenForgotPasswordButton.onClick.AddListener(ShowForgotPasswordPanel);
            View.SubmitButton.onClick.AddListener(HandleForgotPassword);
            // Closing the forgot panel only switches back to login, while CloseButton and the
            // background close the whole popup.
            View.ForgotCloseButton.onClick.AddListener(ShowLoginPanel);
            View.CloseButton.onClick.AddListener(HandleClose);
            View.BackgroundButton.onClick.AddListener(HandleClose);
            LoginStatusSignal.AddListener(HandleLoginStatus);
        }

        public override void OnRemove()
        {
            View.LoginButton.onClick.RemoveListener(HandleLogin);
            View.OpenForgotPasswordButton.onClick.RemoveListener(ShowForgotPasswordPanel);
            View.SubmitButton.onClick.RemoveListener(HandleForgotPassword);
            View.ForgotCloseButton.onClick.RemoveListener(ShowLoginPanel);
            View.CloseButton.onClick.RemoveListener(HandleClose);
            View.BackgroundButton.onClick.RemoveListener(HandleClose);
            LoginStatusSignal.RemoveListener(HandleLoginStatus);
        }

        /// <summary>
        /// Empty fields send nothing. The credentials go through the profile model, which the
        /// request reads.
        /// </summary>
        private void HandleLogin()
        {
            if (string.IsNullOrEmpty(View.Email.text) || string.IsNullOrEmpty(View.Password.text))
            {
                return;
            }

            PlayerProfileModel.Email = View.Email.text;
            PlayerProfileModel.Password = View.Password.text;
            View.Loader.SetActive(true);
            HttpLoginEmail.Dispatch();
        }

        /// <summary>
        /// Any status hides the loader; a failed login leaves the popup open with the typed fields
        /// in place for a retry.
        /// </summary>
        private void HandleLoginStatus(bool loggedIn)
        {
            View.Loader.SetActive(false);
            if (loggedIn)
            {
                UIController.Hide(UserInterfaceStateType.Login);
                // The popup is hidden before the reload is dispatched.
                ReloadGameSignal.Dispatch();
            }
        }

        /// <summary>
        /// Unlike login, no loader is shown and no status is awaited: the email goes through the
        /// profile model, the request is dispatched, and the view returns straight to the login
        /// panel.
        /// </summary>
        private void HandleForgotPassword()
        {
            if (string.IsNullOrEmpty(View.ForgotEmail.text))
            {
                return;
            }

            PlayerProfileModel.ForgotEmail = View.ForgotEmail.text;
            HttpForgotPassword.Dispatch();
            ShowLoginPanel();
        }

        /// <summary>
        /// The two panels are always set as a pair, so exactly one of them is visible.
        /// </summary>
        private void ShowLoginPanel()
        {
            View.LoginPanel.SetActive(true);
            View.ForgotPasswordPanel.SetActive(false);
        }

        private void ShowForgotPasswordPanel()
        {
            View.LoginPanel.SetActive(false);
            View.ForgotPasswordPanel.SetActive(true);
        }

        private void HandleClose()
        {
            UIController.Hide(UserInterfaceStateType.Login);
        }
    }
}
