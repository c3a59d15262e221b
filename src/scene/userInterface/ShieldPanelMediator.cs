/*
 * Keeps the shield panel in step with the shield model. On register it subscribes to the view's
 * events and to shield signals, caches ShieldSetModel.ShieldInstance and draws the panel once.
 * UpdatePanel sets icon, time left and effects, then starts or stops the view's one-second tick
 * depending on IsShieldActive. Each tick rewrites only the time text. The two buttons open the
 * shield shop or the shield info screen.
 */
using jalnemex.strategy.http;
using jalnemex.strategy.localization;
using jalnemex.strategy.shield;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
	public class ShieldPanelMediator : Mediator
	{
		/// <summary>
		/// Read once in OnRegister and kept afterwards; every refresh reads time left and state
		/// from this instance.
		/// </summary>
		private ShieldMutableModel shieldModel;
		[Inject] public ShieldPanelView View { get; set; }

		[Inject] public ShieldSetModel ShieldSetModel { get; set; }
		[Inject] public ShieldInfoSetModel ShieldInfoSetModel { get; set; }

		[Inject] public UIControllerNew UIController { get; set; }
		[Inject] public ShieldEnteredStateSignal ShieldEnteredStateSignal { get; set; }
		[Inject] public ShieldRemovedSignal ShieldRemovedSignal { get; set; }
		[Inject] public ShieldPurchaseAddedSignal ShieldPurchaseAddedSignal { get; set; }
		[Inject] public TimeViewExtension TimeViewExtension { get; set; }
		[Inject] public LocalizationModel LocalizationModel { get; set; }
		[Inject] public RequestGetDefensesSignal RequestGetDefensesSignal { get; set; }
		[Inject] public AtlasHelper AtlasHelper { get; set; }

		public override void OnRegister()
		{
			View.ToShopButtonClicked += HandleShopButtonClicked;
			View.ShieldButtonClicked += HandleShieldButtonClicked;
			View.SecondPassed += HandleSecondPassed;
			ShieldEnteredStateSignal.AddListener(HandleShieldEnteredStateSignal);
			// A defenses request also re-reads the cached model's state.
			RequestGetDefensesSignal.AddListener(UpdateCurrentShieldStatus);
			ShieldRemovedSignal.AddListener(HandleShieldRemovedSignal);
			ShieldPurchaseAddedSignal.AddListener(HandleShieldPurchaseAddedSignal);
			// Must be set before UpdateCurrentShieldStatus, which reads it.
			shieldModel = ShieldSetModel.ShieldInstance;

			UpdateCurrentShieldStatus();
		}

		public override void OnRemove()
		{
			View.ToShopButtonClicked -= HandleShopButtonClicked;
			View.ShieldButtonClicked -= HandleShieldButtonClicked;
			View.SecondPassed -= HandleSecondPassed;
			ShieldEnteredStateSignal.RemoveListener(HandleShieldEnteredStateSignal);
			ShieldRemovedSignal.RemoveListener(HandleShieldRemovedSignal);
			ShieldPurchaseAddedSignal.RemoveListener(HandleShieldPurchaseAddedSignal);
			RequestGetDefensesSignal.RemoveListener(UpdateCurrentShieldStatus);
		}

		private void HandleShopButtonClicked()
		{
			UIController.Show(UserInterfaceStateType.ShopShield);
		}

		private void HandleShieldButtonClicked()
		{
			UIController.Show(UserInterfaceStateType.ShieldInfo);
		}

		private void HandleSecondPassed()
		{
			View.UpdateShieldTimeLeft(TimeViewExtension.DisplayTime(shieldModel.TimeLeft, 2, true, false));
		}

		private void UpdateCurrentShieldStatus()
		{
			UpdatePanel(shieldModel.ShieldStateType);
		}

		private void HandleShieldEnteredStateSignal(ShieldStateType stateType)
		{
			// Icon and effects follow the state passed in, while time left still comes from the
			// cached model.
			UpdatePanel(stateType);
		}

		private void HandleShieldRemovedSignal()
		{
			this.UpdateCurrentShieldStatus();
		}

		private void HandleShieldPurchaseAddedSignal()
		{
			this.UpdateCurrentShieldStatus();
		}

		private void UpdatePanel(ShieldStateType shieldState)
		{
			// The state selects the icon description, and AtlasHelper resolves its icon path to a
			// sprite.
			ShieldInfoImmutableModel shieldInfoImmutableModel = ShieldInfoSetModel.GetShieldInfoDescription(shieldState);

			View.UpdateShieldIcon(AtlasHelper.GetSprite(shieldInfoImmutableModel.IconPath));
			View.UpdateShieldTimeLeft(TimeViewExtension.DisplayTime(shieldModel.TimeLeft, 2, true, false));
			View.UpdateShieldAnimation(shieldState);

			// LaunchCoroutine and EndCoroutine ignore calls that would not change the tick, so
			// repeated refreshes never start a second one.
			if (ShieldSetModel.IsShieldActive())
				View.LaunchCoroutine();
			else
				View.EndCoroutine();
		}
	}
}
