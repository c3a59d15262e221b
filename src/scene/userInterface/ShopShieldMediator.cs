/*
 * Connects the shield shop view to the game models. On register it builds one
 * ShopShieldButtonViewData per purchasable shield from the shield, currency, localization and
 * atlas models, and pushes the list to the view. It then fills the cooldown texts and, if any
 * purchase record exists, starts the view's one-second tick, whose SecondPassed event refreshes
 * those texts. Clicks come back from the view: an available shield selects its type and requests a
 * purchase confirmation, while locked or cooling shields raise an alert that names the shield.
 * ShieldPurchaseAddedSignal rebuilds the whole list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using jalnemex.strategy.config;
using strange.extensions.mediation.impl;
using jalnemex.strategy.alerts;
using jalnemex.strategy.currency;
using jalnemex.strategy.localization;
using jalnemex.strategy.missions;
using jalnemex.strategy.shield;
using jalnemex.strategy.sound;
using UnityEngine;


namespace jalnemex.strategy.scene.userInterface
{
	public class ShopShieldMediator : Mediator 
	{
		[Inject]
		public ShopShieldView View { get; set; }

		[Inject]
		public ShieldSetModel ShieldSetModel { get; set; }

		[Inject]
		public ShopShieldViewSetModel ShopShieldViewSetModel { get; set; }

		[Inject]
		public UIControllerNew UIController { get; set; }

		[Inject]
		public SelectShieldTypeSignal SelectShieldTypeSignal { get; set; }

		[Inject]
		public UpdateShieldPurchaseModelsSignal UpdateShieldPurchaseModelsSignal { get; set; }

		[Inject]
		public CurrencySetModel CurrencySetModel { get; set; }

		[Inject]
		public TimeViewExtension TimeViewExtension { get; set; }

		[Inject]
		public LocalizationModel LocalizationModel { get; set; }

		[Inject]
		public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

		[Inject]
		public ShopMenuModel ShopMenuModel { get; set; }

		[Inject]
		public AtlasHelper AtlasHelper { get; set; }

		[Inject]
		public ConstructAlertMessageSignal ConstructAlertMessageSignal { get; set; }

		[Inject]
		public RequestConfirmationPopupSignal RequestConfirmationPopupSignal { get; set; }

		[Inject]
		public ShieldPurchaseAddedSignal ShieldPurchaseAddedSignal { get; set; }

		[Inject]
		public Tutorial Tutorial { get; set; }

		[Inject]
		public Config Config { get; set; }

		[Inject]
		public ExecuteBackButtonSignal ExecuteBackButtonSignal { get; set; }

		public override void OnRegister()
		{
			// Sent before the shield data below is read from ShieldSetModel.
			UpdateShieldPurchaseModelsSignal.Dispatch();

			ShieldPurchaseAddedSignal.AddListener(HandleShieldPurchaseAddedSignal);

			View.ShieldButtonClickSignal += HandleShieldButtonClickSignal;
			View.MenuButtonClicked += OnMenuButtonClicked;
			View.CloseButtonClicked += OnCloseButtonClicked;

			View.SecondPassed += HandleSecondPassed;

			View.ButtonClicked += HandleSound;
			View.DisplayAlertSignal += HandleDisplayAlertSignal;

			View.SetHeader(LocalizationModel.GetLocalizedValue("Shield"));
			SetupShieldData();
			View.UpdateShieldsCooldownTime(ShieldSetModel.ShieldDescriptions, ShieldSetModel.ShieldPurchaseInstance, TimeViewExtension);

			// Only shields with a purchase record get a live countdown, so the tick is started
			// only when at least one exists. LaunchCoroutine ignores the call if the tick is
			// already running.
			if (ShieldSetModel.ShieldPurchaseInstance.Count != 0)
			{
				View.LaunchCoroutine();
			}
		}

		private void SetupShieldData()
		{
			List<ShopShieldButtonViewData> shields = new List<ShopShieldButtonViewData>();

			ShieldStateType currentShieldType = ShieldSetModel.ShieldInstance.ShieldStateType;

			List<ShieldImmutableModel> purchasableModels = ShieldSetModel.GetPurchasableShieldDescriptions().ToList();
			for (int i = 0; i < purchasableModels.Count; i++)
			{
				ShieldImmutableModel shieldDescription = purchasableModels[i];

				ShieldDescribableModel shieldViewDescription = ShopShieldViewSetModel.ShieldViewDescriptions[shieldDescription.Type];
				int currentAmount = CurrencySetModel.GetCurrencyAmount(shieldDescription.CurrencyType);
				ShieldPurchaseMutableModel shieldPurchase = ShieldSetModel.GetShieldPurchaseModelByType(shieldDescription.Type);

				// A shield counts as off cooldown only when it has no purchase record at all. The
				// remaining time is not checked here.
				bool cooldownOff = shieldPurchase == null;
				// A Guard-type shield is locked while the player's current shield state is Shield.
				// For example, current state Shield with a Guard offer gives locked true, which
				// the button draws in the non-active color and the view wires to the ShieldLocked
				// alert.
				bool locked = currentShieldType == ShieldStateType.Shield && shieldDescription.ShieldStateType == ShieldStateType.Guard;

				// This is the full cooldown length, e.g. CooldownInHours 24 gives a one-day span.
				// The text stays on buttons without a purchase record; UpdateShieldsCooldownTime
				// overwrites it on buttons that have one.
				TimeSpan cooldownTimeSpan = TimeSpan.FromHours(shieldDescription.CooldownInHours);

				// CurrencyIcon is fetched with true as its second argument when the shield is
				// locked or cooling down, the same cases in which the button uses the non-active
				// price color.
				ShopShieldButtonViewData data = new ShopShieldButtonViewData
				{
					ShieldType = shieldDescription.Type,
					Name = shieldViewDescription.Name,
					Price = shieldDescription.Price,
					Cooldown = TimeViewExtension.DisplayTime(cooldownTimeSpan, 0, true, false),
					CurrencyIcon = CurrencySetModel.GetIcon(shieldDescription.CurrencyType, locked || !cooldownOff),
					Description = LocalizationModel.GetLocalizedValue(shieldViewDescription.Description),
					Icon = AtlasHelper.GetSprite(shieldViewDescription.IconPath),
					GreyIcon = AtlasHelper.GetSprite(shieldViewDescription.GreyIconPath),
					Locked = locked,
					CanAfford = currentAmount >= shieldDescription.Price,
					CooldownOff = cooldownOff,
					Background = AtlasHelper.GetSprite(ShopMenuModel.GetCategoryBackground(ShopCategory.Shield))
				};

				shields.Add(data);
			}

			View.SetShields(shields);
		}

		/// <summary>
		/// Undoes each subscription made in OnRegister. The one-second tick is stopped by the
		/// view's own OnDisable, not here.
		/// </summary>
		public override void OnRemove()
		{
			View.ShieldButtonClickSignal -= HandleShieldButtonClickSignal;
			View.MenuButtonClicked -= OnMenuButtonClicked;

			View.CloseButtonClicked -= OnCloseButtonClicked;
			View.SecondPassed -= HandleSecondPassed;

			View.ButtonClicked -= HandleSound;
			View.DisplayAlertSignal -= HandleDisplayAlertSignal;

			ShieldPurchaseAddedSignal.RemoveListener(HandleShieldPurchaseAddedSignal);
		}

		private void HandleShieldPurchaseAddedSignal()
		{
			// The rebuild resets every button's data and click wiring. A shield that was just
			// bought therefore switches to the cooldown state, and its click now raises the
			// not-available alert.
			SetupShieldData();
			View.UpdateShieldsCooldownTime(ShieldSetModel.ShieldDescriptions, ShieldSetModel.ShieldPurchaseInstance, TimeViewExtension);

			if (ShieldSetModel.ShieldPurchaseInstance.Count != 0)
			{
				View.LaunchCoroutine();
			}
		}

		/// <summary>
		/// Reached only for available shields, because the view wires locked and cooling buttons to
		/// alerts instead. The selection is dispatched first, then the confirmation request.
		/// </summary>
		private void HandleShieldButtonClickSignal(ShieldType shieldType)
		{
			SelectShieldTypeSignal.Dispatch(shieldType);

			RequestConfirmationPopupSignal.Dispatch(ConfirmationType.ShieldPurchase);
		}

		/// <summary>
		/// Closes both the shield page and the shop menu. The menu button instead goes back through
		/// ExecuteBackButtonSignal.
		/// </summary>
		private void OnCloseButtonClicked()
		{
			UIController.Hide(UserInterfaceStateType.ShopShield);
			UIController.Hide(UserInterfaceStateType.ShopMenu);
		}

		private void OnMenuButtonClicked()
		{
			ExecuteBackButtonSignal.Dispatch();
		}

		private void HandleSecondPassed()
		{
			View.UpdateShieldsCooldownTime(ShieldSetModel.ShieldDescriptions, ShieldSetModel.ShieldPurchaseInstance, TimeViewExtension);
		}

		private void HandleSound(UISoundType type)
		{
			PlaySoundTypeSignal.Dispatch(type);
		}

		private void HandleDisplayAlertSignal(ShieldType type, AlertMessageType alertType)
		{
			// The shield name is the only argument passed for the alert text.
			string shieldName = ShopShieldViewSetModel.ShieldViewDescriptions[type].Name;

			ConstructAlertMessageSignal.Dispatch(alertType, new List<object> { shieldName });
		}
	}
}
