/*
 * Keeps the finish-army button's cost, visibility and free badge in step with the remaining troop
 * training time. The view is refreshed on register, on each contract state change and on each
 * one-second tick the view raises. A click only requests the TroopFinishNow confirmation popup.
 */
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.missions;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.vip;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.trainingCenter
{
	public class FinishArmyButtonMediator : Mediator
	{
		[Inject]
		public FinishArmyButtonView View { get; set; }

		[Inject]
		public ContractService ContractService { get; set; }

		[Inject]
		public VipService VipService { get; set; }

		[Inject]
		public Quests Quests { get; set; }

		[Inject]
		public TimeConversionSetModel TimeConversionSetModel { get; set; }

		[Inject]
		public ContractStateChangedSignal ContractStateChangedSignal { get; set; }

		[Inject]
		public RequestConfirmationPopupSignal RequestConfirmationPopupSignal { get; set; }

		public FinishArmyButtonMediator() {}

		public override void OnRegister()
		{
			ContractStateChangedSignal.AddListener(OnContractStateChanged);

			UpdataViewState();

			View.FinishArmyButtonClicked += HandleFinishArmyButtonClicked;
			View.SecondPassed += HandleSecondPassed;
		}

		/// <summary>
		/// Undoes every subscription made in OnRegister, so a removed mediator gets no further
		/// ticks or signals.
		/// </summary>
		public override void OnRemove()
		{
			View.FinishArmyButtonClicked -= HandleFinishArmyButtonClicked;
			View.SecondPassed -= HandleSecondPassed;

			ContractStateChangedSignal.RemoveListener(OnContractStateChanged);
		}

		void HandleFinishArmyButtonClicked()
		{
			RequestConfirmationPopupSignal.Dispatch(ConfirmationType.TroopFinishNow);
		}

		void HandleSecondPassed()
		{
			UpdataViewState();
		}

		void OnContractStateChanged()
		{
			UpdataViewState();
		}

		/// <summary>
		/// Passes null as the contract buffer because only the total time is needed. The button
		/// shows while any time remains. The free panel uses the same test as the confirm command,
		/// so the badge matches which path is taken.
		/// </summary>
		void UpdataViewState()
		{	
			float troopTimeInSeconds = ContractService.GetTroopContractsTime(null);
			int cost = TimeConversionSetModel.GetCurrencyAmountFromTimeInSeconds(troopTimeInSeconds);
			View.SetCost(cost, troopTimeInSeconds > 0f, Quests.NeedState.FreeTrainTroops && troopTimeInSeconds <= VipService.GetFreeFinishSeconds());
		}
	}
}
