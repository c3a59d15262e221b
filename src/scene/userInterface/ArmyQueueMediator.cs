/*
 * Rebuilds the training-queue display every frame from the current troop contracts. Contracts are
 * sorted oldest first and walked in order; each takes its unit's housing space from the free space
 * left, and a contract that no longer fits is marked pending. Consecutive contracts with the same
 * target type are merged into one row. The rows, totals and labels are pushed to ArmyQueueView,
 * after which the pooled lists and ViewData objects go back to their pools. Remove clicks from the
 * view arrive with a contract ID and a click count and cancel the newest contracts in that group,
 * dispatching a refund request before each cancel.
 */
using System;
using System.Collections.Generic;
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.config;
using jalnemex.strategy.contracts.controller;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.trainingCenter;
using jalnemex.strategy.purchases.controller;
using jalnemex.strategy.services;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
	public class ArmyQueueMediator : Mediator
	{
		[Inject] public ArmyQueueView View { get; set; }

		[Inject] public ArmyUnitPurchaseRefundRequestSignal ArmyUnitPurchaseRefundRequestSignal { get; set; }

		[Inject] public ContractService ContractService { get; set; }
		[Inject] public ContractController ContractController { get; set; }
		[Inject] public AtlasHelper AtlasHelper { get; set; }
		[Inject] public EntityInfoViewSetModel EntityInfoViewSetModel { get; set; }
		[Inject] public ICrudRepository<UnitTypeData> UnitTypeDatas { get; set; }
		[Inject] public UnitService UnitService { get; set; }
		[Inject] public TimeViewExtension TimeViewExtension { get; set; }
		[Inject] public TrainingCenterModel TrainingCenterModel { get; set; }
		[Inject] public IResourceProvider ResourceProvider { get; set; }
		[Inject] public Config Config { get; set; }

		[Inject] public Selection Selection { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();

			// Must run before FillViewData, because the view spawns rows through this provider.
			View.Initialize(ResourceProvider);
			View.OnRemoveClicked += OnRemoveArmyEntity;

			View.SetTimeMap(Config.General.ClickRates);

			FillViewData();
		}

		/// <summary>
		/// The id is the contract ID a row displays. Sorting newest first means the most recently
		/// created contracts are cancelled first, and count is capped at the group size: 5 clicks
		/// on a group of 3 cancels 3.
		/// </summary>
		private void OnRemoveArmyEntity(int id, int count)
		{
			List<Contract> contractList = ListPool<Contract>.Allocate();
			ContractService.GetContractGroupWithSameTargetType(id, contractList);
			contractList.Sort(ContractCreatedComparerDescending.Default);

			count = Mathf.Min(count, contractList.Count);

			for (int i = 0; i < count; i++)
			{
				var contract = contractList[i];

				ArmyUnitPurchaseRefundRequestSignal.Dispatch(contract.TargetEntity);

				ContractController.CancelContract(contract);
			}

			ListPool<Contract>.Free(ref contractList);
		}

		protected void FillViewData()
		{
			List<QueueItem.ViewData> queueItemList = ListPool<QueueItem.ViewData>.Allocate();

			int availableHousingSpace = 0;

			var queuedContracts = ListPool<Contract>.Allocate();

			var maxHousingSpace = UnitService.GetMaximumHousingSpace();
			var housingSpaceMultiplier = TrainingCenterModel.HousingSpaceMultiplier;
			// Multiplies the maximum space by the training center multiplier, e.g. 20 * 2 = 40;
			// the queue row is shown only while taken space stays below this value.
			var additionalhousingSpace = maxHousingSpace * housingSpaceMultiplier;
			var takenHousingSpace = UnitService.GetBattleUnitTakenHousingSpace();
			var isAnyPending = false;
			int runningHousingSpaceContractsCount = 0;		

			ContractService.GetTroopContracts(queuedContracts);

			queuedContracts.Sort(ContractCreatedComparerAscending.Default);

			// An integer amount of free housing space, despite the name; it is reduced contract by
			// contract as the queue is walked.
			var availableHousingText = UnitService.GetAvailableHousingSpace();

			// The index is advanced inside the body: a collected contract is skipped on its own,
			// and the do-while consumes every contract placed in a row.
			for (int id = 0; id < queuedContracts.Count;)
			{
				var contract = queuedContracts[id];
				if (contract.State == ContractState.Collected)
				{
					id++;
					continue;
				}

				QueueItem.ViewData viewData = SharedPools.Default<QueueItem.ViewData>().Allocate();

				var entityType = contract.TargetEntity;

				UnitTypeData unitTypeData = UnitTypeDatas.GetByID(entityType);

				bool isDialogActive = false;
				
				EntityIconImmutableModel entityIconModel = EntityInfoViewSetModel.EntityIcons.TryGet(unitTypeData.EntityType);
				var contractCount = 0;
				var housingSpaceNeeded = UnitService.GetHousingSpaceByUnitTypeDataID(unitTypeData.ID);
				// Pending when the unit does not fit in the space still free, e.g. 3 free and 5
				// needed gives -2, so pending.
				var contractIsPending = availableHousingText - housingSpaceNeeded < 0;

				isAnyPending = contractIsPending ? true : isAnyPending;
				// Counts the rows whose first contract fits; it is used to decide whether the
				// units-will-join text appears.
				runningHousingSpaceContractsCount = contractIsPending ? runningHousingSpaceContractsCount : runningHousingSpaceContractsCount + 1;
				viewData.IsPending = contractIsPending;
				
				var samePendingTypeContractList = ListPool<Contract>.Allocate();
				bool isLastContractPending = false;

				// Runs at least once, so id always advances. It stops at the end of the list, when
				// the target type changes, or when isLastContractPending ends the row early.
				do
				{
					Contract nextContract = null;

					if (queuedContracts.Count > id + 1)
					{ 
						nextContract = queuedContracts[id + 1];
					}

					if (contractIsPending)
					{
						switch (queuedContracts[id].State)
						{
							case ContractState.None:
								break;
							case ContractState.Running:
								break;
							case ContractState.Finished:
								//if the next contract is not finished as well
								//meaning a new running or pending contract appears
								//later in the list
								//we want to break the list and show the new contract
								isLastContractPending |= nextContract != null && nextContract.State != ContractState.Finished;
								break;
						}
					}
					else
					{
						// In a row that fits, a later contract of the same type that no longer
						// fits ends the row before it is counted; id is not advanced, so that
						// contract opens its own pending row on the next outer pass.
						if (availableHousingText - housingSpaceNeeded < 0)
						{
							isLastContractPending = true;
							break;
						}
					}

					// Space is taken even for pending contracts, so this value can go negative;
					// the next statements keep the last non-negative value for the dialog text.
					availableHousingText -= housingSpaceNeeded;
					takenHousingSpace += housingSpaceNeeded;

					var housingSpaceForNextContract = 0;

					if (nextContract != null)
					{
						UnitTypeData nextContractUnitTypeData = UnitTypeDatas.GetByID(nextContract.TargetEntity);
						housingSpaceForNextContract = UnitService.GetHousingSpaceByUnitTypeDataID(nextContractUnitTypeData.ID);
					}

					// Shown only for a row that fits, when space runs out exactly or the next
					// contract would not fit, e.g. 4 left and the next needs 5.
					isDialogActive = (availableHousingText == 0 || availableHousingText - housingSpaceForNextContract < 0) && !contractIsPending;

					availableHousingSpace = availableHousingText >= 0 ? availableHousingText : availableHousingSpace;
					
					// Called for every contract, so the label ends up with the free space left
					// after the final contract processed.
					View.SetQueuRowAmountLeft(availableHousingText);

					samePendingTypeContractList.Add(queuedContracts[id]);
					contractCount++;
					id++;
				} 
				while(!isLastContractPending
				        && queuedContracts.Count > id  
				        && queuedContracts[id].TargetEntity == contract.TargetEntity);

				// The row's timer and progress follow a running contract in the group when there
				// is one, otherwise the group's first contract.
				for (int i = 0; i < samePendingTypeContractList.Count; i++)
				{
					Contract c = samePendingTypeContractList[i];

					if (c.State == ContractState.Running)
					{
						contract = c;
						break;
					}
				}

				viewData.CheckMarkActive = contract.State == ContractState.Finished;
				viewData.Active = contract.State == ContractState.Running;
				viewData.FillPanelActive = contract.State == ContractState.Running;
				viewData.ID = contract.ID;
				viewData.TimerText = TimeViewExtension.DisplayTime(ContractService.TimeSpanLeft(contract), 2, false, false);
				viewData.Icon = AtlasHelper.GetSprite(entityIconModel.Path);
				viewData.CountText = contractCount;
				viewData.IsDialogActive = isDialogActive;
				// With a maximum of 20 and 6 spaces available, this reads "14/20".
				viewData.DialogText = $"{maxHousingSpace - availableHousingSpace}/{maxHousingSpace}";

				// Fraction of the duration still remaining, e.g. 30 seconds left of 120 gives
				// 0.25.
				float fillAmount = ContractService.TimeLeftSeconds(contract) / contract.Duration;
				
				viewData.FillAmount = fillAmount;
			
				// A lone finished contract that fits gets no row, and its ViewData is returned to
				// the pool immediately.
				if (samePendingTypeContractList.Count == 1 
					&& contract.State == ContractState.Finished && !contractIsPending)
				{
					SharedPools.Default<QueueItem.ViewData>().Free(viewData);
				}
				else
				{
					queueItemList.Add(viewData);
				}

				ListPool<Contract>.Free(ref samePendingTypeContractList);

			}

			ListPool<Contract>.Free(ref queuedContracts);

			// The view copies each ViewData into a row during this call, which is why the items
			// can be freed back to the pool further down.
			View.SetViewData(queueItemList);

			View.SetTotalTime(TimeViewExtension.DisplayTime(
				                  TimeSpan.FromSeconds(ContractService.GetTroopContractsTime()), 1, true, false));

			View.SetQueuRowActive(queueItemList.Count != 0 && takenHousingSpace < additionalhousingSpace);
			View.SetHintTextActive(queueItemList.Count == 0);
			// Shown only when something is pending and no row fits yet.
			View.SetUnitJoinTextActive(isAnyPending && runningHousingSpaceContractsCount == 0);
			// Shown only while fewer than 5 housing spaces are taken and the mission selection
			// flag is set.
			View.SetInfoTextActive(takenHousingSpace < 5 && Selection.OpenMissionSelection);
			
			for (int i = 0; i < queueItemList.Count; i++) 
			{
				QueueItem.ViewData viewData = queueItemList [i];
				SharedPools.Default<QueueItem.ViewData> ().Free (viewData);
			}

			ListPool<QueueItem.ViewData>.Free(ref queueItemList);
		}


		/// <summary>
		/// Refreshes the whole queue every frame, so the timers and progress bars stay current
		/// without any signals.
		/// </summary>
		private void Update()
		{
			FillViewData();
		}

		public override void OnRemove()
		{
			base.OnRemove();
			// Detaches the handler attached in OnRegister so a removed mediator no longer cancels
			// contracts.
			View.OnRemoveClicked -= OnRemoveArmyEntity;
		}
	}
}
