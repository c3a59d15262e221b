/*
 * Drives the research upgrade screen for the research held in Selection.SelectedResearch. It reads
 * that research's level, cost, improvement and info models from ResearchService, works out the
 * header, warnings, prices, times and button states, and pushes them into the view.
 * CompileViewData does that full rebuild on register and whenever a Research contract is launched,
 * collected or removed, while the per-second signal refreshes only the remaining time and the
 * free-finish state. Button clicks are checked by ValidateClick and turned into purchase,
 * confirmation, speed-up or alert signals, and OnRemove undoes every subscription made in
 * OnRegister.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;
using jalnemex.core.pools;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.localization;
using jalnemex.core.collections;
using jalnemex.strategy.sound;
using jalnemex.strategy.services;
using jalnemex.strategy;
using jalnemex.strategy.currency;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.speedUpToken;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.alerts;
using jalnemex.strategy.power;
using jalnemex.strategy.vip;

namespace jalnemex.strategy.scene.userInterface
{
	using UnityEngine.UI;

	public class ResearchUpgradeMediator : Mediator
	{

		[Inject]
		public ResearchUpgradeView View { get; set; }

		[Inject]
		public ResearchService ResearchService { get; set; }

		[Inject]
		public EntityService EntityService { get; set; }

		[Inject]
		public LocalizationModel LocalizationModel { get; set; }

		[Inject]
		public UIControllerNew UIController { get; set; }

		[Inject]
		public TimeViewExtension TimeViewExtension { get; set; } 

		[Inject]
		public ConfirmResearchPurchaseSignal ConfirmResearchPurchaseSignal { get; set; }

		[Inject]
		public ContractLaunchedSignal ContractLaunchedSignal { get; set; }

		[Inject]
		public ContractCollectedSignal ContractCollectedSignal { get; set; }

		[Inject]
		public ContractRemovedSignal ContractRemovedSignal { get; set; }

		[Inject]
		public CurrencySetModel CurrencySetModel { get; set; }

		[Inject]
		public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

		[Inject]
		public PurchaseModel PurchaseModel { get; set; }

		[Inject]
		public TimeConversionSetModel TimeConversionSetModel{ get; set; }

		[Inject]
		public RequestConfirmationPopupSignal RequestConfirmationPopupSignal { get; set; }

		[Inject]
		public SpeedUpTokenSetModel SpeedUpTokenSetModel { get; set; }

		[Inject]
		public SecondPassedSignal LaboratorySecondPassedSignal { get; set; }

		[Inject]
		public Selection Selection { get; set; }

		[Inject]
		public ConstructAlertMessageSignal ConstructAlertMessageSignal { get; set; }

		[Inject]
		public ResearchTypeUpgradedSignal ResearchTypeUpgradedSignal { get; set; }

		[Inject]
		public SpeedUpTokenInvetoryController SpeedUpTokenInvetoryController { get; set; }

		[Inject]
		public PowerService PowerService { get; set; }

		[Inject]
		public ContractService ContractService { get; set; }

		[Inject]
		public VipService VipService { get; set; }

		[Inject]
		public ExecuteBackButtonSignal ExecuteBackButtonSignal { get; set; }
		
		public override void OnRegister()
		{
			View.ResearchButtonClicked += HandleResearchButtonClicked;
			View.CloseButtonClicked += HandleCloseButtonClicked;
			View.BackButtonClicked += HandleBackButtonClicked;
			View.InstantButtonClicked += HandleInstantResearchButtonClicked;
			View.FinishButtonClicked += HandleFinishButtonClicked;
			View.SpeedUpButtonClicked += HandleSpeedUpButtonClicked;
			ContractLaunchedSignal.AddListener(OnContractChanged);
			ContractCollectedSignal.AddListener(OnContractChanged);
			ContractRemovedSignal.AddListener(OnContractChanged);
			ResearchTypeUpgradedSignal.AddListener(UpgradeCompleted);
			LaboratorySecondPassedSignal.AddListener(HandleLaboratorySecondPassed);
			View.ButtonClicked += HandleSound;
		   
			// Fills the view once right away instead of waiting for a contract or timer signal.
			CompileViewData();
		}

		private void OnContractChanged(Contract contract)
		{
			// Contracts of other types do not affect this screen, so only research contracts
			// trigger a rebuild.
			if(contract.Type != ContractType.Research)
			{
				return;
			}
			CompileViewData();
		}

		private void UpgradeCompleted(ResearchType type, int id)
		{
			// Passes false then true, so the completed state is cleared and set again on every
			// upgrade signal; the type and id are not used.
			View.UpgradeCompletedState(false);
			View.UpgradeCompletedState(true);
		   
		}

		/// <summary>
		/// Builds one row per improvement entry, showing the bonus gained at that step and the
		/// running total. It marks as active the row whose level equals researchLevel;
		/// CompileViewData passes the next level, so the upcoming step is highlighted.
		/// </summary>
		public void SetImprovementData(int researchLevel)
		{
			List<ResearchLevelViewData> researchLevels = ListPool<ResearchLevelViewData>.Allocate();

			ResearchInfoImmutableModel researchInfo = ResearchService.GetInfoDescriptions(Selection.SelectedResearch);
			ResearchImprovementImmutableModel improvement = ResearchService.GetImprovementDescriptions(Selection.SelectedResearch);
			string symbol = researchInfo.Increase ? "+{0}%" : "-{0}%";
			List<KeyValuePair<int, float>> improvements = ListPool<KeyValuePair<int, float>>.Allocate();
			improvement.Improvement.GetKeyValues(improvements);
			for (int i = 0; i < improvements.Count; i++)
			{
				KeyValuePair<int, float> improvement1 = improvements[i];
				int level = improvement1.Key;
				float currentBonus = improvement1.Value;
				// The step bonus is the row's total minus whatever TryGet returns for the previous
				// position; e.g. a total of 5 with 2 returned for i - 1 shows "+3%" as the step
				// and "+5%" as the total.
				float nextBonus = currentBonus - improvement.Improvement.TryGet(i - 1);

				ResearchLevelViewData researchLevelViewData = new ResearchLevelViewData()
				{
					Level = level,
					Bonus = string.Format("{0} bonus: {1}", researchInfo.Name, string.Format(symbol, nextBonus)),
					TotalBonus =string.Format("Total Bonus: {0}", string.Format(symbol, currentBonus)),
					Active = level == researchLevel
				};
				researchLevels.Add(researchLevelViewData);
			}

			// Both pooled lists go back to ListPool here; the rows list is freed only after the
			// view has been handed it.
			ListPool<KeyValuePair<int, float>>.Free(ref improvements);
			View.SetImprovementDescriptions(researchLevels);
			ListPool<ResearchLevelViewData>.Free(ref researchLevels);
		}

		public override void OnRemove()
		{
			// Mirrors OnRegister one for one, so no handler stays attached after removal.
			base.OnRemove();
			View.ResearchButtonClicked -= HandleResearchButtonClicked;
			View.CloseButtonClicked -= HandleCloseButtonClicked;
			View.BackButtonClicked -= HandleBackButtonClicked;
			View.ButtonClicked -= HandleSound;
			View.InstantButtonClicked -= HandleInstantResearchButtonClicked;
			View.FinishButtonClicked -= HandleFinishButtonClicked;
			View.SpeedUpButtonClicked -= HandleSpeedUpButtonClicked;
			ContractLaunchedSignal.RemoveListener(OnContractChanged);
			ContractCollectedSignal.RemoveListener(OnContractChanged);
			ContractRemovedSignal.RemoveListener(OnContractChanged);
			ResearchTypeUpgradedSignal.RemoveListener(UpgradeCompleted);
			LaboratorySecondPassedSignal.RemoveListener(HandleLaboratorySecondPassed);
		}

		private void HandleRefreshData(ResearchType type, int targetID)
		{
			CompileViewData();
		}

		private void HandleLaboratorySecondPassed()
		{
			// Runs each second and at the end of CompileViewData, but it changes the view only
			// while a lab is researching the selected type; otherwise the time set by
			// CompileViewData stays.
			ResearchType researchType = Selection.SelectedResearch;
			bool isAnyLabIsResearching = ResearchService.IsAnyLaboratoryResearching();
			Contract currentResearch = ResearchService.GetCurrentResearch();

			if (isAnyLabIsResearching && currentResearch.ContractSubType == (int)researchType)
			{
				TimeSpan timeSpent = ContractService.TimeSpanLeft(currentResearch);
				View.SetTime(TimeViewExtension.DisplayTime(timeSpent, 2, true, false));
				double secondsLeft = timeSpent.TotalSeconds;

				// Free finish is offered once the time left is within the VIP allowance; e.g. 120
				// seconds left against 300 free seconds turns it on.
				View.SetFreeFinishActive(secondsLeft <= VipService.GetFreeFinishSeconds());
			}
		}

		private void HandleResearchButtonClicked()
		{
			ValidateClick();
		}

		private void HandleInstantResearchButtonClicked()
		{
			ValidateClick(true);
		}

		/// <summary>
		/// The checks run in order and the first one that matches wins: lab level too low, then max
		/// level, then another research running. The last check is skipped for the instant button,
		/// so an instant upgrade is allowed while a different research is in progress.
		/// </summary>
		private void ValidateClick(bool isInstantButtonClick = false)
		{
			var researchType = Selection.SelectedResearch;
			int entityLevel = EntityService.GetEntityInstanceLevel(EntityType.ArmyLaboratory);
			ResearchMutableModel research = ResearchService.GetResearch(researchType);
			bool isAnyLabIsResearching = ResearchService.IsAnyLaboratoryResearching();
			Contract currentResearch = ResearchService.GetCurrentResearch();
			if (research == null)
			{
				return;
			}
			int researchLevel = research.Level;
			ResearchCostImmutableModel cost = ResearchService.GetCostDescriptions(researchType);
			bool isBlockedByLab = researchLevel >= ResearchService.GetResearchMaxUnlockedLevel(researchType, entityLevel);
			bool isMaxLevel = researchLevel >= cost.GetMaxLevel();
			string warningText = string.Empty;
			bool isButtonClickValid = false;
			if (isBlockedByLab)
			{
				// One is added to the lab level returned for the current research level; e.g. a
				// returned 4 reads "Level 5 Research Center Required".
				warningText = string.Format("Level {0} Research Center Required", ResearchService.GetRequiredLabLevelForResearch(researchType, research.Level)+1);
			}else if (isMaxLevel)
			{
				warningText = "Reseach Max level reached!!";
			}else if (isAnyLabIsResearching && currentResearch.ContractSubType != (int)researchType && !isInstantButtonClick)
			{
				warningText = "Other research in progress!";
			}else
			{
				isButtonClickValid = true;
			}
			if (isButtonClickValid)
			{
				if (isInstantButtonClick == false)
				{
					// A normal upgrade goes straight to the purchase signal with -1 as its second
					// argument; an instant one first asks for confirmation through a popup.
					ConfirmResearchPurchaseSignal.Dispatch(Selection.SelectedResearch, -1);
				}
				else
				{
					RequestConfirmationPopupSignal.Dispatch(ConfirmationType.ResearchInstantUpgrade);
				}
			}
			else
			{
				// An invalid click raises an error alert carrying the warning text, and no
				// purchase happens.
				ConstructAlertMessageSignal.Dispatch(AlertMessageType.StaticText, new List<object>(){warningText, AlertType.Error});

			}
		}

		private void HandleFinishButtonClicked()
		{
			RequestConfirmationPopupSignal.Dispatch(ConfirmationType.ResearchFinishNow);
		}

		private void HandleSpeedUpButtonClicked()
		{
			// The target is set before the inventory opens, so the inventory sees research as its
			// target.
			SpeedUpTokenSetModel.Target = SpeedUpTargetType.Research;
			SpeedUpTokenInvetoryController.ShowView();
		}

		private void HandleCloseButtonClicked()
		{
			// Close leaves both the upgrade screen and the laboratory list, while Back hides only
			// the upgrade screen.
			UIController.Hide(UserInterfaceStateType.ResearchUpgrade);
			UIController.Hide(UserInterfaceStateType.ResearchLaboratory);
		}

		private void HandleBackButtonClicked()
		{
			UIController.Hide(UserInterfaceStateType.ResearchUpgrade);
		}

		private void HandleSound(UISoundType type)
		{
			PlaySoundTypeSignal.Dispatch(type);
		}

		private void CompileViewData()
		{
			ResearchType researchType = Selection.SelectedResearch;
			var contract = ResearchService.GetCurrentResearch();
			// MinValue stands for "no contract"; it is replaced by the remaining time when a
			// contract exists.
			TimeSpan researchTimeSpan = TimeSpan.MinValue;
			if(contract != null)
			{
				researchTimeSpan = ContractService.TimeSpanLeft(contract);
			}
			
			int entityLevel = EntityService.GetEntityInstanceLevel(EntityType.ArmyLaboratory);
			ResearchMutableModel research = ResearchService.GetResearch(researchType); 
			bool isAnyLabIsResearching = ResearchService.IsAnyLaboratoryResearching();
			Debug.LogError("isResarching:" + isAnyLabIsResearching);
			if (research == null)
			{
				return;
			}
			bool currentlyResearched = ResearchService.IsEntityResearched(researchType, 0);
			Debug.LogError("currentlyResearched:" + currentlyResearched);
			int researchLevel = research.Level;
			int nextResearchLevel = research.Level + 1;
			ResearchInfoImmutableModel info = ResearchService.GetInfoDescriptions(researchType);
			ResearchCostImmutableModel cost = ResearchService.GetCostDescriptions(researchType);
			ResearchImprovementImmutableModel improvement = ResearchService.GetImprovementDescriptions(researchType);
			// Levels at or above the cap that the current lab level unlocks count as blocked; e.g.
			// a research at level 6 with a cap of 6 is blocked.
			int maxLevelResearchLevel = ResearchService.GetResearchMaxUnlockedLevel(researchType, entityLevel);
			bool isBlockedByLab = researchLevel >= maxLevelResearchLevel;
			bool isMaxLevel = researchLevel >= cost.GetMaxLevel();
			string header = string.Empty;
			string warningText = string.Empty;
			string levelString = LocalizationModel.GetLocalizedValue(LocalizationTermType.Level);
			string levelString1 = LocalizationModel.GetLocalizedValue(levelString);
			string format = "{0} {1}";
			// With a running contract, the header names the research and the level being worked
			// toward, so level 3 shows the name with the localized level word and 4. Without a
			// contract it reads "Research to Level 4".
			if (contract != null)
			{
				string levelText = string.Format(format, levelString1, researchLevel + 1);
				header = string.Format(format, info.Name, levelText);
				if (contract.ContractSubType != (int)researchType)
				{
					warningText = "Other research in progress!";
				}
			}
			else
			{
				header = string.Format("Research to Level {0}", nextResearchLevel);
			}
			// Warnings are overwritten in order, so max level beats lab block, which beats the
			// other-research warning; max level also resets the header to the current level.
			if (isBlockedByLab)
			{
				int level = ResearchService.GetRequiredLabLevelForResearch(researchType, research.Level) + 1;
				warningText = string.Format("Level {0} Research Center Required", level);
			}
			if (isMaxLevel)
			{
				warningText = "Reseach Max level reached!!";
				header = string.Format(format, info.Name, string.Format(format, levelString1, researchLevel));
			}
			// The table value is multiplied by 60 before it is used as seconds; e.g. 5 gives 300
			// seconds. This full duration also feeds the instant price.
			float time = cost.Time.TryGet(researchLevel) * 60;
			TimeSpan timeSpan;
			if (isAnyLabIsResearching && currentlyResearched)
			{
				timeSpan = researchTimeSpan;
			}
			else
			{
				timeSpan = TimeSpan.FromSeconds(time);
			}
			View.SetTime(TimeViewExtension.DisplayTime(timeSpan, 2, true, false));
			string symbol = (info.Increase) ? "+" : "-";
			float currentBonus = improvement.Improvement.TryGet(researchLevel);
			float nextBonus = improvement.Improvement.TryGet(nextResearchLevel);
			string improve = string.Format("Current Bonus<br>{0}{1}%", symbol, currentBonus);
			string upgrade = string.Format("Next Level Bonus<br><size=27>{0}{1}%</size>  <size=22>({2}{3}%)</size>", symbol, nextBonus, symbol, nextBonus - currentBonus);
			View.SetImprovement(improve, upgrade);
			int price = cost.Price.TryGet(researchLevel);
			int currencyAmount = CurrencySetModel.GetCurrencyAmount(cost.CurrencyType);
			// The second GetIcon argument is true while any lab is researching or the lab level
			// blocks this research.
			View.SetCurrencyIcon(CurrencySetModel.GetIcon(cost.CurrencyType, isAnyLabIsResearching || isBlockedByLab));
			View.SetPrice(price);
			int costAmount = PurchaseModel.GetCost(cost.CurrencyType, price);
			int timeCost = TimeConversionSetModel.GetCurrencyAmountFromTimeInSeconds(time);
			// The instant price adds the time cost of the full duration to the currency cost,
			// applies the discount and rounds up; e.g. 40 + 60 with a 0.15 discount gives 85, and
			// 7.5 would become 8.
			int totalInstantCost = timeCost + costAmount;
			View.SetInstantCurrency(CurrencySetModel.GetIcon(CurrencyType.Ruby, isBlockedByLab));
			View.SetInstantPrice(Mathf.CeilToInt(totalInstantCost * (1 - cost.InstantDiscount)));
			float contractSeconds = (float)researchTimeSpan.TotalSeconds;
			// Finish-now is priced from the remaining contract time, not the full duration.
			View.SetFinishNowPrice(TimeConversionSetModel.GetCurrencyAmountFromTimeInSeconds(contractSeconds));
			View.SetHeader(header);
			View.SetPower(PowerService.GetResearchPowerAtLevel(researchType, nextResearchLevel));
			View.SetDescription(LocalizationModel.GetLocalizedValue(info.Description));
			View.SetIcon(info.IconPath);
			View.SetPriceInactive(isBlockedByLab);
			View.SetCanAfford(currencyAmount >= price);
			// The normal upgrade also needs no lab to be researching, while the instant upgrade
			// only needs the lab level to allow it.
			View.SetUpgradeButtonInteractable(!isBlockedByLab && !isAnyLabIsResearching);
			View.SetInstantUpgradeButtonInteractable(!isBlockedByLab);
			View.SetWarningText(warningText);
			View.SetResearchInProgress(isAnyLabIsResearching && currentlyResearched);
			View.SetMaxLevelReached(isMaxLevel);
			// These run last, so the improvement rows, the live time and the free-finish state are
			// current without waiting for the next second.
			SetImprovementData(nextResearchLevel);
			HandleLaboratorySecondPassed();
		}
	}
}
