/*
 * Holds references to the login screen's widgets, set in the Unity Inspector. They are grouped
 * into a login panel and a forgot-password panel, with a loader object outside both groups, so
 * other code can read them and attach handlers. The class has no behaviour of its own.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using UnityEngine;
    using UnityEngine.UI;
    using TMPro;
    using strange.extensions.mediation.impl;

    public class LoginView : View
    {
        [SerializeField]
        public GameObject Loader;

        [Header("Login")]
        [SerializeField]
        public GameObject LoginPanel;
        [SerializeField]
        public TMP_InputField Email;
        [SerializeField]
        public TMP_InputField Password;
        [SerializeField]
        public Button LoginButton;
        [SerializeField]
        public Button OpenForgotPasswordButton;
        [SerializeField]
        public Button CloseButton;
        [SerializeField]
        public Button BackgroundButton;

        /// <summary>
        /// The forgot-password panel has its own email field, separate from the login Email field.
        /// </summary>
        [Header("ForgotPassword")]
        [SerializeField]
        public GameObject ForgotPasswordPanel;
        [SerializeField]
        public TMP_InputField ForgotEmail;
        [SerializeField]
        public Button SubmitButton;
        [SerializeField]
        public Button ForgotCloseButton;
    }
}
