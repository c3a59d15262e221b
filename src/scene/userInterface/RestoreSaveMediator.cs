/*
 * Mediator for the restore-save prompt on RestoreSaveView. The No button dispatches
 * HttpResetProfile and the Yes button hides the RestoreSave UI state. A RestoreSaveStartLoader
 * dispatch hides the prompt panel and shows the loader.
 */
using jalnemex.strategy.http;
using strange.extensions.mediation.impl;
using UnityEngine.Events;

namespace jalnemex.strategy.scene.userInterface
{
	public class RestoreSaveMediator : Mediator
	{
		[Inject]
		public RestoreSaveView View { get; set; }

		[Inject]
		public PlayerProfileModel PlayerProfileModel { get; set; }

		[Inject]
		public UIControllerNew UIController { get; set; }

		[Inject]
		public HttpResetProfile HttpResetProfile { get; set; }

		[Inject]
		public RestoreSaveStartLoader RestoreSaveStartLoader { get; set; }

		public override void OnRegister()
		{
			RestoreSaveStartLoader.AddListener(HandleStartLoader);
			((UnityEvent)View.NoButton.onClick).AddListener(HandleNoButton);
			((UnityEvent)View.YesButton.onClick).AddListener(HandleYesButton);
		}

		public override void OnRemove()
		{
			((UnityEvent)View.NoButton.onClick).RemoveListener(HandleNoButton);
			((UnityEvent)View.YesButton.onClick).RemoveListener(HandleYesButton);
		}

		private void HandleNoButton()
		{
			HttpResetProfile.Dispatch();
		}

		private void HandleYesButton()
		{
			UIController.Hide(UserInterfaceStateType.RestoreSave);
		}

		/// <summary>
		/// Nothing in this mediator turns the panel back on or the loader off.
		/// </summary>
		private void HandleStartLoader()
		{
			View.Loader.SetActive(true);
			View.Panel.SetActive(false);
		}
	}
}
