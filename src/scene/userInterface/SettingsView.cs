/*
 * Holds the Inspector-assigned widgets of the settings panel: close and background buttons, music,
 * sound effect and HD toggles, account and support buttons, and an account section with logged-in
 * and logged-out panels, a logout confirmation and a description text. Public fields are exposed
 * for other code to wire up, and the view itself only sets the description text.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using jalnemex.strategy.localization;
using jalnemex.strategy.sound;

namespace jalnemex.strategy.scene.userInterface
{
	public class SettingsView : SoundView
	{
        [SerializeField] public Button CloseButton;
		[SerializeField] public Button backgroundButton;
        [SerializeField] public ToggleText MusicToggle;
        [SerializeField] public ToggleText SoundFxToggle;
        [SerializeField] public ToggleText HDToggle;
		[SerializeField] public Button ChangeNameButton;
		[SerializeField] public Button CreditsButton;
	    [SerializeField] private Button RestorePruchasesButton;
		[SerializeField] private Button SupportButton;
	    [SerializeField] private Button FacebookButton;

        /// <summary>
        /// The panels and buttons below belong to the account area and are grouped under one
        /// Inspector header.
        /// </summary>
        [Header("Account details")]
        [SerializeField] public GameObject LoggedInPanel;
        [SerializeField] public GameObject LoggedOutPanel;
        [SerializeField] public GameObject LogoutConfirmation;
        [SerializeField] public TextMeshProUGUI Description;
        [SerializeField] public Button HowItWorks;
        [SerializeField] public Button LogOut;
        [SerializeField] public Button CreateAccount;
        [SerializeField] public Button AlreadyAccount;
	    [SerializeField] public Button LogoutYesButton;
	    [SerializeField] public Button LogoutNoButton;
	    [SerializeField] public Button LogoutCancelButton;
	    [SerializeField] public Button ChangeAccountData;

        public void SetAccountDescription(string text)
        {
            Description.text = text;
        }
	}
}
