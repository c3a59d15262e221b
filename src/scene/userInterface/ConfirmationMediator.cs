/*
 * Drives the Confirmation popup that RequestConfirmationPopupCommand opens when a price reaches
 * its threshold. On registration it takes the ConfirmationData left on Selection, fills the view
 * with it, and subscribes to view events and game signals; OnRemove undoes each subscription.
 * Confirming dispatches the purchase or finish-now request that matches the ConfirmationType, the
 * same request the command sends directly below the threshold, and then hides the popup. Several
 * game signals also hide the popup when the work it offers to speed up finishes on its own first.
 */
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.builder;
using jalnemex.strategy.entity.construction;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.entity.trainingCenter;
using jalnemex.strategy.missions;
using jalnemex.strategy.playerStash;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.shield;
using jalnemex.strategy.sound;
using jalnemex.strategy.speedUpToken;
using jalnemex.strategy.vip;
using jalnemex.strategy.vip.controller;
using strange.extensions.mediation.impl;


namespace jalnemex.strategy.scene.userInterface
{
	public class ConfirmationMediator : Mediator
	{
		[Inject]
		public ConfirmationView View { get; set; }

		[Inject]
		public UIControllerNew UIController { get; set; }

		[Inject]
		public EntityService EntityService { get; set; }

		[Inject]
		public CurrencySetModel CurrencySetModel { get; set; }

		[Inject]
		public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

		[Inject]
		public Selection Selection { get; set; }

		[Inject]
		public RequestSelectedEntityInstantUpgradePurchaseSignal RequestSelectedEntityInstantUpgradePurchaseSignal { get; set; }

		[Inject]
		public SpeedupEntityContractSignal SpeedupEntityContractSignal { get; set; }

		[Inject]
		public ConfirmSelectedShieldTypePurchaseSignal ConfirmSelectedShieldTypePurchaseSignal { get; set; }

		[Inject]
		public ConfirmFinishNowTrainTroopsSignal ConfirmFinishNowTrainTroopsSignal { get; set; }

		[Inject]
		public ConfirmResearchFinishNowPurchaseSignal ConfirmResearchFinishNowPurchaseSignal { get; set; }

		[Inject]
		public EntityUpgradedSignal EntityUpgradedSignal { get; set; }

		[Inject]
		public EntityConstructedSignal EntityConstructedSignal { get; set; }

		[Inject]
		public ResearchTypeUpgradedSignal ResearchTypeUpgradedSignal { get; set; }

		[Inject]
		public ContractStateChangedSignal ContractStateChangedSignal { get; set; }

		[Inject]
		public RequestSpeedUpTokenPurchaseSignal RequestSpeedUpTokenPurchaseSignal { get; set; }

		[Inject]
		public RequestSelectedResearchInstantUpgradePurchaseSignal RequestSelectedResearchInstantUpgradePurchaseSignal { get; set; }

		[Inject]
		public RequestVipSubscriptionTypePurchaseSignal RequestVipSubscriptionTypePurchaseSignal { get; set; }

		[Inject]
		public RequestVipPointsTypePurchaseSignal RequestVipPointsTypePurchaseSignal { get; set; }

		[Inject]
		public ContractService ContractService { get; set; }

		[Inject]
		public StashController StashController { get; set; }

		[Inject]
		public RequestDailyResetPurchaseSignal RequestDailyResetPurchaseSignal { get; set; }

		/// <summary>
		/// Read once in OnRegister; every handler below switches on its ConfirmationType to choose
		/// what to do.
		/// </summary>
		private ConfirmationData confirmData;

		public override void OnRegister()
		{
			View.ConfirmButtonClicked += HandleConfirmButtonClicked;
			View.CloseButtonClicked += HandleCloseButtonClicked;
			View.ButtonClicked += HandleSound;
			EntityUpgradedSignal.AddListener(HandleEntityUpgradedSignal);
			EntityConstructedSignal.AddListener(HandleEntityConstructed);
			ResearchTypeUpgradedSignal.AddListener(HandleResearchTypeUpgraded);
			ContractStateChangedSignal.AddListener(HandleContractStateChanged);

			// Selection.SelectedConfirmationData must already hold this popup's data; the command
			// stores it there just before showing the Confirmation state.
			confirmData = Selection.SelectedConfirmationData;

			View.SetTitle(confirmData.Title);
			View.SetDescription(confirmData.Description);
			// The icon follows the data's currency type, so a shield priced in a currency other
			// than Ruby shows that currency's icon.
			View.SetCurrencyIcon(CurrencySetModel.GetIcon(confirmData.Type, false));
			View.SetPrice(confirmData.Price);
		}

		public override void OnRemove()
		{
			View.ConfirmButtonClicked -= HandleConfirmButtonClicked;
			View.CloseButtonClicked -= HandleCloseButtonClicked;
			View.ButtonClicked -= HandleSound;
			EntityUpgradedSignal.RemoveListener(HandleEntityUpgradedSignal);
			EntityConstructedSignal.RemoveListener(HandleEntityConstructed);
			ResearchTypeUpgradedSignal.RemoveListener(HandleResearchTypeUpgraded);
			ContractStateChangedSignal.RemoveListener(HandleContractStateChanged);
		}

		/// <summary>
		/// Dispatches the request matching the ConfirmationType and then hides the popup in every
		/// case, including a type with no case here, where nothing is dispatched.
		/// </summary>
		private void HandleConfirmButtonClicked()
		{
            switch (confirmData.ConfirmationType)
            {
				case ConfirmationType.BuildingFinishNow:
					{
						// The entity is looked up again at click time; if nothing is selected any
						// more, no speed-up is sent but the popup still closes.
						EntityMutableModel model = EntityService.GetSelectedInstance();

						if (model != null)
							SpeedupEntityContractSignal.Dispatch(model.ID);

						break;
					}
				case ConfirmationType.BuildingUpgradeNow:
					{
						RequestSelectedEntityInstantUpgradePurchaseSignal.Dispatch();
						break;
					}
				case ConfirmationType.ShieldPurchase:
					{
						ConfirmSelectedShieldTypePurchaseSignal.Dispatch();
						break;
					}
				case ConfirmationType.TroopFinishNow:
					{
						ConfirmFinishNowTrainTroopsSignal.Dispatch();
						break;
					}
				case ConfirmationType.ResearchFinishNow:
					{
						ConfirmResearchFinishNowPurchaseSignal.Dispatch();
						break;
					}
				case ConfirmationType.SpeedUpTokenPurchase:
					{
						// Selections are read again at confirm time; a selection of None sends
						// nothing, and the popup still closes.
						SpeedUpTokenType selectedToken = Selection.SelectedSpeedUpToken;

						if (selectedToken != SpeedUpTokenType.None)
						{
							RequestSpeedUpTokenPurchaseSignal.Dispatch(selectedToken);
						}
						break;
					}
				case ConfirmationType.ResearchInstantUpgrade:
					{
						RequestSelectedResearchInstantUpgradePurchaseSignal.Dispatch();

						break;
					}
				case ConfirmationType.ResourceStashItem:
					{
						// Stash purchases go straight to StashController with the currently
						// selected stash type instead of through a signal.
						StashController.RequestStashItemPurchase(Selection.SelectedStashType);
						break;
					}
				case ConfirmationType.VipSubscriptionPurchase:
					{
						// Same None check as the speed-up token case.
						VipSubscriptionType selectedVipSubscription = Selection.SelectedVipSubscription;

						if (selectedVipSubscription != VipSubscriptionType.None)
						{
							RequestVipSubscriptionTypePurchaseSignal.Dispatch(selectedVipSubscription);
						}
						break;
					}
				case ConfirmationType.VipPointPurchase:
					{
						VipPointType selectedVipPoint = Selection.SelectedVipPoint;

						if (selectedVipPoint != VipPointType.None)
						{
							RequestVipPointsTypePurchaseSignal.Dispatch(selectedVipPoint);
						}
						break;
					}
				case ConfirmationType.DailyReset:
					{
						RequestDailyResetPurchaseSignal.Dispatch();
						break;
					}
				default:
					break;

            }
			UIController.Hide(UserInterfaceStateType.Confirmation);
		}

		/// <summary>
		/// Close and background clicks only hide the popup; nothing is bought.
		/// </summary>
		private void HandleCloseButtonClicked()
		{
			UIController.Hide(UserInterfaceStateType.Confirmation);
		}

		private void HandleSound(UISoundType type)
		{
			PlaySoundTypeSignal.Dispatch(type);
		}

		/// <summary>
		/// While a BuildingFinishNow popup is open, an upgrade finishing on the selected entity
		/// closes it, since nothing is left to pay for; other entities and other confirmation types
		/// are ignored.
		/// </summary>
		private void HandleEntityUpgradedSignal(int entityID)
		{
            switch (confirmData.ConfirmationType)
            {
				case ConfirmationType.BuildingFinishNow:
					{
						EntityMutableModel model = EntityService.GetSelectedInstance();
						if (model != null && entityID == model.ID)
							UIController.Hide(UserInterfaceStateType.Confirmation);
						break;
					}
                default:
					break;
            }
		}

		/// <summary>
		/// Same rule as HandleEntityUpgradedSignal, applied when construction of the selected
		/// entity finishes.
		/// </summary>
		private void HandleEntityConstructed(int entityID)
		{
			switch (confirmData.ConfirmationType)
			{
				case ConfirmationType.BuildingFinishNow:
					{
						EntityMutableModel model = EntityService.GetSelectedInstance();
						if (model != null && entityID == model.ID)
							UIController.Hide(UserInterfaceStateType.Confirmation);
						break;
					}
				default:
					break;
			}
		}

		/// <summary>
		/// Any research upgrade closes a ResearchFinishNow popup; the research type and target ID
		/// are not compared with anything.
		/// </summary>
		private void HandleResearchTypeUpgraded(ResearchType type, int targetID)
		{
            switch (confirmData.ConfirmationType)
            {
				case ConfirmationType.ResearchFinishNow:
					{
						UIController.Hide(UserInterfaceStateType.Confirmation);
						break;
					}
				default:
					break;
            }
		}

		/// <summary>
		/// Closes a TroopFinishNow popup once the troop contract time reported for a null argument
		/// is zero or less, e.g. when training completes while the popup is open.
		/// </summary>
		private void HandleContractStateChanged()
		{
            switch (confirmData.ConfirmationType)
            {
				case ConfirmationType.TroopFinishNow:
					{
						float time = ContractService.GetTroopContractsTime(null);

						if (time <= 0f)
							UIController.Hide(UserInterfaceStateType.Confirmation);

						break;
					}
				default:
					break;
            }
		}
	}
}
