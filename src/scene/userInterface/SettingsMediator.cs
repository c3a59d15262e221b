/*
 * Mediator for the settings screen. OnRegister copies the three SettingsModel flags into the
 * ToggleText switches, wires the buttons, toggle events, view sound events and profile-save
 * signal, and fills the account panel; OnRemove undoes each of these subscriptions. Toggle changes
 * become setting signals, several buttons open other UI states through UIControllerNew, and logout
 * passes through an in-view confirmation before LogoutPlayerSignal is dispatched.
 */
using System.Collections.Generic;
using jalnemex.strategy.alerts;
using jalnemex.strategy.entity;
using jalnemex.strategy.playerProfile;
using jalnemex.strategy.playerProfile.controller;
using jalnemex.strategy.services;
using jalnemex.strategy.settings;
using jalnemex.strategy.sound;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.Events;

namespace jalnemex.strategy.scene.userInterface
{
	public class SettingsMediator : Mediator
	{
		[Inject]
		public SettingsView View { get; set; }

		[Inject]
		public UIControllerNew UIController { get; set; }

		[Inject]
		public Selection Selection { get; set; }

		[Inject]
		public SettingsModel SettingsModel { get; set; }

		[Inject]
		public ChangeMusicSettingSignal ChangeMusicSettingSignal { get; set; }

		[Inject]
		public ChangeSoundEffectSettingSignal ChangeSoundEffectSettingSignal { get; set; }

		[Inject]
		public ChangedQualitySettingSignal ChangedQualitySettingSignal { get; set; }

		[Inject]
		public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

		[Inject]
		public PlayerProfileModel PlayerProfileModel { get; set; }

		[Inject]
		public LogoutPlayerSignal LogoutPlayerSignal { get; set; }

		[Inject]
		public SavePlayerProfileModelSignal SavePlayerProfileModelSignal { get; set; }

		[Inject]
		public EntityService EntityService { get; set; }

		[Inject]
		public ConstructAlertMessageSignal ConstructAlertMessageSignal { get; set; }

		public override void OnRegister()
		{
			View.MusicToggle.SetOn(SettingsModel.MusicEnabled);
			View.SoundFxToggle.SetOn(SettingsModel.SoundEffectsEnabled);
			View.HDToggle.SetOn(SettingsModel.HighDefinitionEnabled);
			((UnityEvent)View.CloseButton.onClick).AddListener(OnCloseButtonClick);
			((UnityEvent)View.CreditsButton.onClick).AddListener(OnCreditsButtonClick);
			((UnityEvent)View.backgroundButton.onClick).AddListener(OnCloseButtonClick);
			((UnityEvent)View.ChangeNameButton.onClick).AddListener(OnChangeNameClick);
			((UnityEvent)View.ChangeAccountData.onClick).AddListener(HandleChangeAccountData);
			((UnityEvent)View.LogoutYesButton.onClick).AddListener(HandleLogout);
			((UnityEvent)View.LogoutNoButton.onClick).AddListener(HandleCloseLogoutConfirmation);
			((UnityEvent)View.LogoutCancelButton.onClick).AddListener(HandleCloseLogoutConfirmation);
			// Toggle handlers are attached after the SetOn calls above, so syncing the switches
			// from SettingsModel cannot dispatch change signals back into the settings.
			View.MusicToggle.ToggleSwitched += HandleMusicToggle;
			View.SoundFxToggle.ToggleSwitched += HandleSoundFxToggle;
			View.HDToggle.ToggleSwitched += HandleHDToggle;
			View.ButtonClicked += HandleSound;
			// Re-runs UpdateData whenever the profile is saved, so the account panel reflects the
			// saved email while the screen is open.
			SavePlayerProfileModelSignal.AddListener(UpdateData);
			((UnityEvent)View.HowItWorks.onClick).AddListener(HandleHowItWorks);
			((UnityEvent)View.LogOut.onClick).AddListener(RequestLogoutConfirmation);
			((UnityEvent)View.CreateAccount.onClick).AddListener(HandleCreateAccount);
			((UnityEvent)View.AlreadyAccount.onClick).AddListener(HandleLogin);
			// Fills the account panel once for the current profile.
			UpdateData();
		}

		/// <summary>
		/// Must mirror OnRegister handler for handler; otherwise the button, event and signal
		/// subscriptions outlive this mediator.
		/// </summary>
		public override void OnRemove()
		{
			((UnityEvent)View.CloseButton.onClick).RemoveListener(OnCloseButtonClick);
			((UnityEvent)View.CreditsButton.onClick).RemoveListener(OnCreditsButtonClick);
			((UnityEvent)View.backgroundButton.onClick).RemoveListener(OnCloseButtonClick);
			((UnityEvent)View.ChangeNameButton.onClick).RemoveListener(OnChangeNameClick);
			((UnityEvent)View.ChangeAccountData.onClick).RemoveListener(HandleChangeAccountData);
			((UnityEvent)View.LogoutYesButton.onClick).RemoveListener(HandleLogout);
			((UnityEvent)View.LogoutNoButton.onClick).RemoveListener(HandleCloseLogoutConfirmation);
			((UnityEvent)View.LogoutCancelButton.onClick).RemoveListener(HandleCloseLogoutConfirmation);
			View.MusicToggle.ToggleSwitched -= HandleMusicToggle;
			View.SoundFxToggle.ToggleSwitched -= HandleSoundFxToggle;
			View.HDToggle.ToggleSwitched -= HandleHDToggle;
			View.ButtonClicked -= HandleSound;
			SavePlayerProfileModelSignal.RemoveListener(UpdateData);
			((UnityEvent)View.HowItWorks.onClick).RemoveListener(HandleHowItWorks);
			((UnityEvent)View.LogOut.onClick).RemoveListener(RequestLogoutConfirmation);
			((UnityEvent)View.CreateAccount.onClick).RemoveListener(HandleCreateAccount);
			((UnityEvent)View.AlreadyAccount.onClick).RemoveListener(HandleLogin);
		}

		private void UpdateData()
		{
			// Logged in means a non-null, non-empty Email; a null or empty one shows
			// LoggedOutPanel and the create-account text.
			bool loggedIn = PlayerProfileModel.Email != null && PlayerProfileModel.Email.Length > 0;
			string descriptionText = "Create Dune Wars Account to play on multiple devices";
			if (loggedIn)
			{
				descriptionText = $"You are Logged in Dune Wars Account with email: {PlayerProfileModel.Email}";
			}
			// Every refresh also closes the logout confirmation, so a profile save while it is
			// open dismisses it.
			View.LogoutConfirmation.SetActive(false);
			View.LoggedOutPanel.SetActive(!loggedIn);
			View.LoggedInPanel.SetActive(loggedIn);
			View.SetAccountDescription(descriptionText);
		}

		/// <summary>
		/// Also wired to the background button, so a click outside the panel closes Settings.
		/// </summary>
		private void OnCloseButtonClick()
		{
			UIController.Hide(UserInterfaceStateType.Settings);
		}

		private void OnCreditsButtonClick()
		{
			UIController.Show(UserInterfaceStateType.Credits);
		}

		private void HandleChangeAccountData()
		{
			UIController.Show(UserInterfaceStateType.ChangeAccountData);
		}

		private void OnChangeNameClick()
		{
			// Gate by HQ level: below 4 gives the HQ-level alert, and at 4 or more
			// IsNameChangeable picks the name screen or the limit alert. For example, level 3
			// dispatches NameChangeAvailableAtHQLevel5.
			if (EntityService.GetEntityInstanceLevel(EntityType.Headquarters) >= 4)
			{
				Debug.LogError(PlayerProfileModel.NameSetCount);
				Debug.LogError(PlayerProfileModel.MaxNameChangeCount);
				if (PlayerProfileModel.IsNameChangeable)
				{
					UIController.Show(UserInterfaceStateType.PlayerName);
				}
				else
				{
					ConstructAlertMessageSignal.Dispatch(AlertMessageType.NameChangeLimitReached, new List<object>());
				}
			}
			else
			{
				ConstructAlertMessageSignal.Dispatch(AlertMessageType.NameChangeAvailableAtHQLevel5, new List<object>());
			}
		}

		/// <summary>
		/// The three toggle handlers pass the ToggleSwitched value on unchanged to their setting
		/// signals.
		/// </summary>
		public void HandleMusicToggle(bool state)
		{
			ChangeMusicSettingSignal.Dispatch(state);
		}

		public void HandleSoundFxToggle(bool state)
		{
			ChangeSoundEffectSettingSignal.Dispatch(state);
		}

		public void HandleHDToggle(bool state)
		{
			ChangedQualitySettingSignal.Dispatch(state);
		}

		/// <summary>
		/// Forwards sound requests raised by the view to PlaySoundTypeSignal.
		/// </summary>
		private void HandleSound(UISoundType type)
		{
			PlaySoundTypeSignal.Dispatch(type);
		}

		private void HandleLogin()
		{
			UIController.Show(UserInterfaceStateType.Login);
		}

		/// <summary>
		/// Runs only from the confirmation's Yes button; the LogOut button itself just opens the
		/// confirmation.
		/// </summary>
		private void HandleLogout()
		{
			LogoutPlayerSignal.Dispatch();
		}

		private void RequestLogoutConfirmation()
		{
			View.LogoutConfirmation.SetActive(true);
		}

		/// <summary>
		/// Shared by the confirmation's No and Cancel buttons.
		/// </summary>
		private void HandleCloseLogoutConfirmation()
		{
			View.LogoutConfirmation.SetActive(false);
		}

		private void HandleCreateAccount()
		{
			UIController.Show(UserInterfaceStateType.CreatesAccount);
		}

		private void HandleHowItWorks()
		{
			// The info type is stored in Selection before the AccountInfo state is shown, so it is
			// already set when that screen opens.
			Selection.AccountInfoType = AccountInfoType.HowItWorks;
			UIController.Show(UserInterfaceStateType.AccountInfo);
		}
	}
}
