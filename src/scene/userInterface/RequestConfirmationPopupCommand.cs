/*
 * Decides, for the injected ConfirmationType, whether a purchase or finish-now action goes through
 * at once or needs the player to confirm it. Each case works out a title, description, price and
 * currency from the selection and from services. When the price is below
 * Config.General.RubyConfirmationThreshold, or the remaining time falls within the free-finish
 * allowance, the matching request is dispatched right away. Otherwise the values are packed into a
 * ConfirmationData on Selection and the Confirmation UI state is shown, and ConfirmationMediator
 * dispatches the same request once the player confirms.
 */
using jalnemex.core.collections;
using jalnemex.core.extensions;
using jalnemex.strategy.army;
using jalnemex.strategy.config;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.builder;
using jalnemex.strategy.entity.construction;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.entity.trainingCenter;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.localization;
using jalnemex.strategy.missions;
using jalnemex.strategy.playerStash;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.shield;
using jalnemex.strategy.speedUpToken;
using jalnemex.strategy.vip;
using jalnemex.strategy.vip.controller;
using strange.extensions.command.impl;
using System;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
	public class RequestConfirmationPopupCommand : Command
	{
		[Inject]
		public Config Config { get; set; }

		[Inject]
		public UIControllerNew UIController { get; set; }

		[Inject]
		public EntityService EntityService { get; set; }

		[Inject]
		public ResearchService ResearchService { get; set; }

		[Inject]
		public EntityInfoViewSetModel EntityInfoSetModel { get; set; }

		[Inject]
		public TimeConversionSetModel TimeConversionSetModel { get; set; }

		[Inject]
		public LocalizationModel LocalizationModel { get; set; }

		[Inject]
		public ContractService ContractService { get; set; }

		[Inject]
		public Quests Quests { get; set; }

		[Inject]
		public VipService VipService { get; set; }

		[Inject]
		public SpeedupEntityContractSignal SpeedupEntityContractSignal { get; set; }

		[Inject]
		public EntityUpgradeService EntityUpgradeService { get; set; }

		[Inject]
		public Selection Selection { get; set; }

		[Inject]
		public PurchaseModel PurchaseModel { get; set; }

		[Inject]
		public RequestSelectedEntityInstantUpgradePurchaseSignal RequestSelectedEntityInstantUpgradePurchaseSignal { get; set; }

		[Inject]
		public RequestSelectedResearchInstantUpgradePurchaseSignal RequestSelectedResearchInstantUpgradePurchaseSignal { get; set; }

		[Inject]
		public ConfirmationType ConfirmationType { get; set; }

		[Inject]
		public ConfirmSelectedShieldTypePurchaseSignal ConfirmSelectedShieldTypePurchaseSignal { get; set; }

		[Inject]
		public RequestSpeedUpTokenPurchaseSignal RequestSpeedUpTokenPurchaseSignal { get; set; }

		[Inject]
		public RequestVipSubscriptionTypePurchaseSignal RequestVipSubscriptionTypePurchaseSignal { get; set; }

		[Inject]
		public RequestVipPointsTypePurchaseSignal RequestVipPointsTypePurchaseSignal { get; set; }

		[Inject]
		public ShieldSetModel ShieldSetModel { get; set; }

		[Inject]
		public ShopShieldViewSetModel ShopShieldViewSetModel { get; set; }

		[Inject]
		public ConfirmFinishNowTrainTroopsSignal ConfirmFinishNowTrainTroopsSignal { get; set; }

		[Inject]
		public ConfirmResearchFinishNowPurchaseSignal ConfirmResearchFinishNowPurchaseSignal { get; set; }

		[Inject]
		public SpeedUpTokenService SpeedUpTokenService { get; set; }

		[Inject]
		public UnitService UnitService { get; set; }

		[Inject]
		public StashController StashController { get; set; }

		[Inject]
		public StashService StashService { get; set; }

		[Inject]
		public CostService CostService { get; set; }

		[Inject]
		public RequestDailyResetPurchaseSignal RequestDailyResetPurchaseSignal { get; set; }

		/// <summary>
		/// A case that finds no description, and any type with no case, leaves the price at 0 and
		/// sends nothing; with a positive threshold, 0 is below it, so no popup opens either.
		/// </summary>
		public override void Execute()
		{
			string title = string.Empty;
			string description = string.Empty;
			int confirmationPrice = 0;
			CurrencyType confirmationCurrencyType = CurrencyType.None;
			// Prices strictly below this are charged without asking, and prices at or above it go
			// through the popup. For example, with a threshold of 10, a price of 9 is dispatched
			// at once and a price of 10 shows the popup.
			int threshold = Config.General.RubyConfirmationThreshold;
			float time;
			EntityInfoViewImmutableModel entityInfoViewModel;
			// Set true when the remaining time fits within the VIP free-finish seconds. It forces
			// the immediate dispatch and suppresses the popup whatever the price is.
			bool removeEntity = false;
			int cost = 0, confirmationTimeCost;
			switch (ConfirmationType)				
			{
				case ConfirmationType.BuildingFinishNow:
					{
						EntityMutableModel model = EntityService.GetSelectedInstance();
						entityInfoViewModel = EntityInfoSetModel.EntityInfoViewDescriptions.TryGet(model.Type);
						
						Contract builderContract = ContractService.GetFirstBuilderContractForEntity(model.ID);

						// With no builder contract the time stays 0; otherwise it is the seconds
						// from now until the contract's end time, which is negative if that end
						// has passed.
						time = 0f;
						if (builderContract != null)
							time = (float)(builderContract.EndTime - DateTime.Now).TotalSeconds;

						// Any state other than Upgrading or Building is described as removing.
						string actionAsString = string.Empty;
						if (model.EntityState == EntityStateType.Upgrading)
							actionAsString = "upgrading";
						else if (model.EntityState == EntityStateType.Building)
							actionAsString = "building";
						else
						{
							actionAsString = "removing";
						}

						title = "Finish Now!";
						confirmationCurrencyType = CurrencyType.Ruby;
						confirmationPrice = TimeConversionSetModel.GetCurrencyAmountFromTimeInSeconds(time);
						description =
							string.Format
							(
								LocalizationModel.GetLocalizedValue
								(	LocalizationTermType.Do_you_want_to_finish_the__0__of__1_QSTN),
								actionAsString,
								entityInfoViewModel.GetName(model.Level)
							);

						// For example, 120 seconds left against 300 free seconds counts as free,
						// so the speed-up is sent at once and the popup is skipped even if
						// confirmationPrice exceeds the threshold.
						removeEntity = time <= VipService.GetFreeFinishSeconds();
						if (removeEntity || confirmationPrice < threshold)
							SpeedupEntityContractSignal.Dispatch(model.ID);
						break;
					}
				case ConfirmationType.BuildingUpgradeNow:
					{
						EntityMutableModel model = EntityService.GetSelectedInstance();

						if (model != null)
						{
							// Price and time are looked up for the level after the current one, so
							// a level 3 building uses its level 4 entries.
							int nextLevel = model.Level + 1;
							entityInfoViewModel = EntityInfoSetModel.EntityInfoViewDescriptions.TryGet(model.Type);
							UpgradeConfigEntry upgradeConfigEntry = EntityUpgradeService.GetUpgradeConfigEntry(model.Type);
							// The building cost is reduced by CostService, and the upgrade time is
							// reduced first by research and then by VIP before it is turned into
							// rubies.
							int reducedUpgradeCost = CostService.GetReducedBuildingCost(upgradeConfigEntry.Price.TryGet(nextLevel), false);
							time = VipService.GetReducedConstructionTime(ResearchService.GetReducedConstructionTime(upgradeConfigEntry.GetUpgradeTimeInSeconds(nextLevel)));

							// PurchaseModel converts the reduced cost in the upgrade's currency
							// into an amount that is added to the time cost to form the ruby
							// price.
							cost = PurchaseModel.GetCost(upgradeConfigEntry.CurrencyType, reducedUpgradeCost);
							confirmationTimeCost = TimeConversionSetModel.GetCurrencyAmountFromTimeInSeconds(time);

							title = "Instant Upgrade";
							description =
								string.Format
								(
									LocalizationModel.GetLocalizedValue(LocalizationTermType.Do_you_want_to_instantly_upgrade_the__0_QSTN),
									entityInfoViewModel.GetName(model.Level)
								);
							confirmationCurrencyType = CurrencyType.Ruby;
							confirmationPrice = confirmationTimeCost + cost;
							// The sum is discounted by InstantDiscount and rounded up. For
							// example, a time cost of 30 plus a cost of 20 with a discount of 0.25
							// gives 50 × 0.75 = 37.5, which is charged as 38.
							confirmationPrice = Mathf.CeilToInt(confirmationPrice * (1f - upgradeConfigEntry.InstantDiscount));

							// Instant upgrades have no free-finish rule, so only the price decides
							// between dispatching now and showing the popup.
							if (confirmationPrice < threshold)
								RequestSelectedEntityInstantUpgradePurchaseSignal.Dispatch();
						}
						break;
					}
				case ConfirmationType.ShieldPurchase:
					{
						ShieldType selectedShield = ShieldSetModel.SelectedShieldType;
						ShieldImmutableModel currentShieldDescription = ShieldSetModel.GetShieldDescriptionByType(selectedShield);
						ShieldDescribableModel shieldViewDescription = ShopShieldViewSetModel.GetShieldViewDescription(selectedShield);

						title = "Buy Shield!";
						// Unlike the other cases, which always charge Ruby, the currency here
						// comes from the shield's description.
						confirmationCurrencyType = currentShieldDescription.CurrencyType;
						confirmationPrice = currentShieldDescription.Price;
						description = string.Format(LocalizationModel.GetLocalizedValue(LocalizationTermType.Are_you_sure_you_want_to_buy__0_QSTN), shieldViewDescription.Name);

						if (confirmationPrice < threshold)
							ConfirmSelectedShieldTypePurchaseSignal.Dispatch();

						break;
					}
				case ConfirmationType.TroopFinishNow:
					{
						// The troop time is the total reported for a null argument. When it is
						// zero or less the price stays 0, which is below a positive threshold, so
						// the finish is dispatched at once.
						time = ContractService.GetTroopContractsTime(null);
						if (time > 0f)						
							confirmationPrice = TimeConversionSetModel.GetCurrencyAmountFromTimeInSeconds(time);
						
						title = "Finish Army!";
						confirmationCurrencyType = CurrencyType.Ruby;
						description = "Are you sure you want to finish army now?";

						// A free troop finish also needs the quest state's FreeTrainTroops flag;
						// without that flag only the price decides.
						removeEntity = Quests.NeedState.FreeTrainTroops && time <= VipService.GetFreeFinishSeconds();
						if (removeEntity || confirmationPrice < threshold)
							ConfirmFinishNowTrainTroopsSignal.Dispatch();

						break;
					}
				case ConfirmationType.ResearchFinishNow:
					{
						// With no current research nothing is set or dispatched, and the default
						// price of 0 keeps the popup closed when the threshold is positive.
						Contract researchContract = ResearchService.GetCurrentResearch();

						if (researchContract != null)
						{
							time = (float)ContractService.TimeSpanLeft(researchContract).TotalSeconds;
							title = "Finish Research!";
							confirmationCurrencyType = CurrencyType.Ruby;
							description = "Are you sure you want to finish research now?";
							confirmationPrice = TimeConversionSetModel.GetCurrencyAmountFromTimeInSeconds(time);
							removeEntity = time <= VipService.GetFreeFinishSeconds();
							if (removeEntity || confirmationPrice < threshold)
								ConfirmResearchFinishNowPurchaseSignal.Dispatch();
						}
						break;
					}
				case ConfirmationType.SpeedUpTokenPurchase:
					{
						SpeedUpTokenType selectedToken = Selection.SelectedSpeedUpToken;
						// When the token has no description, the price stays 0 and nothing is
						// dispatched or shown.
						SpeedupTokenConfig  currentSpeedUpTokenConfigDescription = SpeedUpTokenService.GetDescription(selectedToken);

						if (currentSpeedUpTokenConfigDescription != null)
						{
							title = "Buy Speed token!";
							confirmationCurrencyType = CurrencyType.Ruby;
							confirmationPrice = currentSpeedUpTokenConfigDescription.Price;
							description = string.Format("Are you sure you want to buy {0} speedup token?", currentSpeedUpTokenConfigDescription.Name);

							if (confirmationPrice < threshold)
								RequestSpeedUpTokenPurchaseSignal.Dispatch(selectedToken);
						}
						break;
					}
				case ConfirmationType.ResearchInstantUpgrade:
					{
						// ArmyTroop prices the selected troop's next level from the entity upgrade
						// config; any other research reads its own cost table at the current
						// research level.
						ResearchType selectedResearch = Selection.SelectedResearch;
						EntityType selectedTroop = Selection.SelectedTroopType;
						UnitTypeData unit = UnitService.GetCommonMutableEntityByType(selectedTroop);
						int reducedCost = 0;
						float instantDiscount = 0f;
						time = 0;
						CurrencyType currencyType = CurrencyType.None;

						//Troop
						if (selectedResearch == ResearchType.ArmyTroop)
						{
							UpgradeConfigEntry upgradeConfigEntry = EntityUpgradeService.GetUpgradeConfigEntry(unit.EntityType);
							// Troop cost and time use unit.Level + 1, the next level, just as
							// building upgrades do.
							reducedCost = upgradeConfigEntry.Price.TryGet(unit.Level + 1);
							currencyType = upgradeConfigEntry.CurrencyType;
							instantDiscount = upgradeConfigEntry.InstantDiscount;
							time = ResearchService.GetReducedArmyResearchTime
								(upgradeConfigEntry.GetUpgradeTimeInSeconds(unit.Level + 1));
						}
						else
						{
							ResearchCostImmutableModel immutableModel =
								ResearchService.GetCostDescriptions(selectedResearch);

							reducedCost =
								(immutableModel.Price
									.TryGet(ResearchService.GetResearchLevel(selectedResearch)));

							currencyType = immutableModel.CurrencyType;
							instantDiscount = immutableModel.InstantDiscount;

							// Time entries are multiplied by 60 before being treated as seconds,
							// so an entry of 5 becomes 300 seconds.
							time = (immutableModel.Time
							        .TryGet(ResearchService.GetResearchLevel(selectedResearch))) * 60f;
						}

						confirmationTimeCost = TimeConversionSetModel.GetCurrencyAmountFromTimeInSeconds(time);
						cost = PurchaseModel.GetCost(currencyType, reducedCost);

						title = "Instant Research!";
						confirmationCurrencyType = CurrencyType.Ruby;
						description = "Are you sure you want to instant research?";
						confirmationPrice = confirmationTimeCost + cost;
						// Same discount and rounding as the building instant upgrade, using
						// whichever InstantDiscount the branch above picked.
						confirmationPrice = Mathf.CeilToInt(confirmationPrice * (1f - instantDiscount));

						if (confirmationPrice < threshold)
							RequestSelectedResearchInstantUpgradePurchaseSignal.Dispatch();

						break;
					}
				case ConfirmationType.VipSubscriptionPurchase:
					{
						VipSubscriptionType selectedVipSubscription = Selection.SelectedVipSubscription;
						// A missing subscription description leaves everything at its default, so
						// nothing is dispatched or shown.
						VipSubscriptionInfoImmutableModel currentVipSubscriptionDescription = VipService.GetSubscriptionInfoDescription(selectedVipSubscription);

						if (currentVipSubscriptionDescription != null)
						{
							title = "Buy VIP Subscription!";
							confirmationCurrencyType = CurrencyType.Ruby;
							confirmationPrice = currentVipSubscriptionDescription.Price;
							description = string.Format("Are you sure you want to buy {0}?", currentVipSubscriptionDescription.Name);

							if (confirmationPrice < threshold)
							{
								RequestVipSubscriptionTypePurchaseSignal.Dispatch(selectedVipSubscription);
							}
						}
						break;
					}
				case ConfirmationType.ResourceStashItem:
					{
						StashType selectedStashType = Selection.SelectedStashType;
						StashImmutableModel stashDescription = StashService.GetStashDescription(selectedStashType);

						if (stashDescription != null)
						{
							title = "Buy Resource Pack!";
							confirmationCurrencyType = CurrencyType.Ruby;
							confirmationPrice = stashDescription.Price;
							description = string.Format("Are you sure you want to buy {0}?", stashDescription.Name);

							if (confirmationPrice < threshold)
							{
								// Stash purchases go straight to StashController instead of
								// through a signal.
								StashController.RequestStashItemPurchase(selectedStashType);
							}
						}
						break;
					}
				case ConfirmationType.VipPointPurchase:
					{
						VipPointType selectedVipPoint = Selection.SelectedVipPoint;
						// A missing VIP points description leaves everything at its default, so
						// nothing is dispatched or shown.
						VipPointsInfoImmutableModel currentVipPointsDescription = VipService.GetVipPointsInfoDescription(selectedVipPoint);

						if (currentVipPointsDescription != null)
						{
							title = "Buy VIP Points!";
							confirmationCurrencyType = CurrencyType.Ruby;
							confirmationPrice = currentVipPointsDescription.Price;
							description = string.Format("Are you sure you want to buy {0}?", currentVipPointsDescription.Name);

							if (confirmationPrice < threshold)
							{
								RequestVipPointsTypePurchaseSignal.Dispatch(selectedVipPoint);
							}
						}
						break;
					}
				case ConfirmationType.DailyReset:
					{
						title = "Reset Daily Quests";
						description = "Reset inactive Daily quests?";
						confirmationCurrencyType = CurrencyType.Ruby;
						// The daily reset price is a fixed config value, with no time or discount
						// involved.
						confirmationPrice = Config.General.QuestsDailyResetCost;

						if (confirmationPrice < threshold)
							RequestDailyResetPurchaseSignal.Dispatch();

						break;
					}
            }

			// The popup needs both a price at or above the threshold and no free finish; in every
			// other case the request, if there was one, was already dispatched above.
			if (confirmationPrice >= threshold && !removeEntity)
			{
				// The data is stored on Selection before Show because ConfirmationMediator reads
				// Selection.SelectedConfirmationData when it registers.
				Selection.SelectedConfirmationData = new ConfirmationData(title, description, confirmationPrice, confirmationCurrencyType, ConfirmationType);
				UIController.Show(UserInterfaceStateType.Confirmation);
			}
		}
	}
}
