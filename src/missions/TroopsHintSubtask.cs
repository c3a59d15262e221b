/*
 * Guides the player to train a set number of troops of one type in the training center. The target
 * and troop type come from _data. OnStart hooks the contract signals, waits on the hint service
 * for the troop hint and records the starting count. Each contract change recounts units plus
 * queued contracts and swaps between the troop counter hint and the finish-training button. The
 * close button appears once the goal is met and nothing is queued.
 */
using System;
using System.Collections.Generic;
using jalnemex.strategy.contracts;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.userInterface;

namespace jalnemex.strategy.missions
{
	public class TroopsHintSubtask: Subtask
	{
		int amount;
		/// <summary>
		/// Units plus queued contracts at OnStart; any later count above it opens mission
		/// selection.
		/// </summary>
		int startCount;
		string troop;
		EntityType troopType;
		Hintable troopHint;
		const string finishTrainingButtonId = "FinishTraining";
		const string closeButtonId = "CloseTraining";

		public TroopsHintSubtask()
		{
		}

		public override void OnSetup()
		{
			amount = Convert.ToInt32(_data["count"].ToString());
			troop = _data["troopType"].ToString();
			troopType = (EntityType) Enum.Parse(typeof(EntityType), troop);
			_stateUI = UserInterfaceStateType.TrainingCenter;
		}

		public override void OnStart()
		{
			Context.ContractCreatedSignal.AddListener(HandleContractCreated);
			Context.ContractCanceledSignal.AddListener(HandleContractCancelled);
			Context.ContractStateChangedSignal.AddListener(HandleContractFinished);
			Context.HintService.Watch(troop, ContinueStart);
			Context.Quests.NeedState.FreeTrainTroops = true;
			startCount = GetUnitsCount();
		}

		void ContinueStart(Hintable hint)
		{
			// The watcher is dropped once the hint arrives, and UpdateHints does nothing until
			// troopHint is set.
			Context.HintService.Unwatch(troop, ContinueStart);
			troopHint = hint;
			troopHint.UpdateCounter(GetUnitsCount(), amount);
			UpdateHints();
		}

		public override void OnEnd()
		{
			Context.HintService.Hide(troop);
			Context.HintService.Hide(finishTrainingButtonId);
			Context.HintService.Hide(closeButtonId);
			Context.ContractCreatedSignal.RemoveListener(HandleContractCreated);
			Context.ContractCanceledSignal.RemoveListener(HandleContractCancelled);
			Context.ContractStateChangedSignal.RemoveListener(HandleContractFinished);
			Context.Quests.NeedState.FreeTrainTroops = false;
		}

		/// <summary>
		/// mod is added to the computed count; e.g. with amount 5, 3 units and 1 queued contract
		/// plus mod 1 give 5, so the counter hides and the finish-training button shows.
		/// </summary>
		void UpdateHints(int mod = 0)
		{
			if (troopHint == null)
			{
				return;
			}
			int count = GetUnitsCount() + mod;
			if (count > startCount)
			{
				Context.Selection.OpenMissionSelection = true;
			}

			if (count >= amount)
			{
				troopHint.HideCounter();
				Context.HintService.Hide(troop);
				Context.HintService.Show(finishTrainingButtonId);
			}
			else
			{
				troopHint.UpdateCounter(count, amount);
				Context.HintService.Show(troop);
				Context.HintService.Hide(finishTrainingButtonId);
			}
		}

		void HandleContractCreated(Contract contract)
		{
			UpdateHints();
		}

		void HandleContractCancelled(Contract contract)
		{
			UpdateHints(1);
		}

		int GetUnitsCount()
		{
			List<Contract> list = new List<Contract>();
			Context.ContractService.GetTroopContracts(list);
			// Existing units of troopType plus the length of the troop contract list, so queued
			// training counts toward the goal.
			int count = Context.UnitService.GetUnitsCount(troopType) + list.Count;
			return count;
		}

		void UpdateCloseButton()
		{
			// With zero contracts and too few units, the close button is left as it is.
			int contractsCount = Context.ContractService.GetTroopContractsCount();
			if (contractsCount == 0)
			{
				int unitsCount = GetUnitsCount();
				if (unitsCount >= amount)
				{
					Context.HintService.Show(closeButtonId);
				}
			}
			else
			{
				Context.HintService.Hide(closeButtonId);
			}
		}

		void HandleContractFinished()
		{
			UpdateCloseButton();
		}
	}
}
