/*
 * Builds a TargetDescription for whatever the speed-up window is aimed at: the selected building's
 * construction or upgrade, troop training, the current research, or the selected exploration task.
 * Each compose method reads game services and returns null when its source data is missing.
 * Otherwise it fills the name, icon path, description text, end time and total seconds. With
 * isUpdate set, GetDeltaTime compares the new total against the description already stored in
 * SpeedUpTokenSetModel, so recompositions keep a running count of time removed.
 */
using System;
using System.Collections.Generic;
using jalnemex.core.collections;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.missions;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;

namespace jalnemex.strategy.speedUpToken
{
	public class SpeedUpInventoryViewComposer
	{
		[Inject]
		public EntityService EntityService { get; set; }
		
		[Inject]
		public ResearchService ResearchService { get; set; }
		
		[Inject]
		public SpeedUpTokenSetModel SpeedUpTokenSetModel { get; set; }
		
		[Inject]
		public Quests Quests { get; set; }

		[Inject]
		public IComponentRepository<UnitTypeData, EntityType> UnitTypeDatas { get; set; }

		[Inject]
		public EntityInfoViewSetModel EntityInfoViewSetModel { get; set; }

		[Inject]
		public ContractService ContractService { get; set; }

		[Inject]
		public EntityUpgradeService EntityUpgradeService { get; set; }

		/// <summary>
		/// Any target type not handled here yields null. isUpdate defaults to false, which leaves
		/// DeltaTimeInSeconds at zero.
		/// </summary>
		public TargetDescription ComposeTarget(SpeedUpTargetType type, bool isUpdate = false)
		{
			switch (type)
			{
				case SpeedUpTargetType.Entity:
					return ComposeEntity(isUpdate);
				case SpeedUpTargetType.Troops:
					return ComposeTroops(isUpdate);
				case SpeedUpTargetType.Research:
					return ComposeResearch(isUpdate);
				case SpeedUpTargetType.ExplorationTask:
					return ComposeExplorationTask(isUpdate);
				default:
					return null;
			}
		}

		public TargetDescription ComposeTroops(bool isUpdate)
		{
			TargetDescription targetDescription = null;
			
			// Gunner is used only as the source of the name and icon for the whole troop queue.
			EntityType troopType = EntityType.Gunner;
			EntityInfoViewImmutableModel infoViewImmutableModel = EntityInfoViewSetModel.GetDescription(troopType);
			EntityIconImmutableModel iconImmutableModel = EntityInfoViewSetModel.GetIconImmutableModel(troopType);
			if (infoViewImmutableModel != null && iconImmutableModel != null)
			{
				targetDescription = new TargetDescription();
				targetDescription.Name = infoViewImmutableModel.NameText;
				targetDescription.IconPath = iconImmutableModel.Path;
				targetDescription.DescriptionText = "Time left to finish troop training";
				
				List<Contract> contracts = ListPool<Contract>.Allocate();
				// The pooled list is passed to the service and freed once the total is read. The
				// end time is now plus that total.
				float totalTimeInSeconds = ContractService.GetTroopContractsTime(contracts);
				targetDescription.DeltaTimeInSeconds = isUpdate ? GetDeltaTime(totalTimeInSeconds) : 0;
				targetDescription.EndTime = DateTime.Now.AddSeconds(totalTimeInSeconds);
				targetDescription.TotalTimeInSeconds = totalTimeInSeconds;
				ListPool<Contract>.Free(ref contracts);
			}
			

			return targetDescription;
		}
		
		/// <summary>
		/// Adds the stored total and delta, then subtracts the new total, so the delta grows across
		/// updates. Example: a first total of 600 with delta 0, then a new total of 540, gives 60.
		/// A later total of 500 gives 540 + 60 - 500 = 100. With no stored description the delta is
		/// 0.
		/// </summary>
		private float GetDeltaTime(float newTotalTimeInSeconds)
		{
			if (SpeedUpTokenSetModel.TargetDescription == null)
			{
				return 0f;
			}
			float currentTotalTimeInSeconds = SpeedUpTokenSetModel.TargetDescription.TotalTimeInSeconds;
			float currentDeltaTimeInSeconds = SpeedUpTokenSetModel.TargetDescription.DeltaTimeInSeconds;
			return (currentTotalTimeInSeconds + currentDeltaTimeInSeconds - newTotalTimeInSeconds);
		}

		public TargetDescription ComposeEntity(bool isUpdate)
		{
			TargetDescription targetDescription = null;
			EntityMutableModel selectedInstance = EntityService.GetSelectedInstance();
			if (selectedInstance != null)
			{
				EntityInfoViewImmutableModel infoViewImmutableModel = EntityInfoViewSetModel.GetDescription(selectedInstance.Type);
				EntityIconImmutableModel iconImmutableModel = EntityInfoViewSetModel.GetIconImmutableModel(selectedInstance.Type);
				// Only the first builder contract for the selected entity is used. Without it, or
				// without the info or icon model, the result stays null.
				Contract contract = ContractService.GetFirstBuilderContractForEntity(selectedInstance.ID);
				string descriptionText = string.Empty;
				if (infoViewImmutableModel != null && iconImmutableModel != null && contract != null)
				{
					float totalTimeInSeconds = ContractService.TotalTimeSeconds(contract);
					targetDescription = new TargetDescription();
					targetDescription.DeltaTimeInSeconds = isUpdate ? GetDeltaTime(totalTimeInSeconds) : 0;
					targetDescription.EndTime = contract.EndTime;
					targetDescription.Name = infoViewImmutableModel.NameText;
					targetDescription.IconPath = iconImmutableModel.Path;
					targetDescription.TotalTimeInSeconds = totalTimeInSeconds;
					// Contract types other than Building and Upgrade keep an empty description.
					switch (contract.Type)
					{
						case ContractType.Building:
							descriptionText = $"{"Time left to finish"} {infoViewImmutableModel.NameText} {"construction"}"; 
							break;
						case ContractType.Upgrade:
							// The level shown is TargetEntity plus one, so a TargetEntity of 3
							// reads "to Level 4".
							descriptionText = $"{"Time left to upgrade"} {infoViewImmutableModel.NameText} {"to Level"} {contract.TargetEntity + 1}"; 
							break;
					}
					targetDescription.DescriptionText = descriptionText;
				}
			}

			return targetDescription;
		}

		public TargetDescription ComposeResearch(bool isUpdate)
		{
			TargetDescription targetDescription = null;
			EntityMutableModel selectedInstance = EntityService.GetSelectedInstance();
			// A selected entity is required here even though the research contract itself comes
			// from ResearchService.
			if (selectedInstance != null)
			{
				Contract contract = ResearchService.GetCurrentResearch();
				if (contract != null)
				{
					var researchType = (ResearchType) contract.ContractSubType;
					var infoDescription = ResearchService.GetInfoDescriptions(researchType);
					var isRunning = contract.State == ContractState.Running;
					// Only a running research yields a description.
					if (infoDescription != null && isRunning)
					{
						targetDescription = new TargetDescription
						{
							Name = infoDescription.Name,
							IconPath = infoDescription.IconPath
						};

						float timeInMinutes;
						int nextResearchLevel;
						// Army troop research takes its level from the unit type data named by
						// TargetEntity, and its time from the upgrade config reduced by
						// ResearchService. Other research types use their cost table at the
						// current research level.
						if (researchType == ResearchType.ArmyTroop)
						{
							var unitTypeData = UnitTypeDatas.GetByID(contract.TargetEntity);
							nextResearchLevel = unitTypeData.Level;
							var upgradeConfigEntry = EntityUpgradeService.GetUpgradeConfigEntry(unitTypeData.EntityType);
							timeInMinutes = ResearchService.GetReducedArmyResearchTime(upgradeConfigEntry.Time.TryGet(nextResearchLevel));
						}
						else
						{
							var cost = ResearchService.GetCostDescriptions(researchType);
							nextResearchLevel = ResearchService.GetResearchLevel(researchType);
							timeInMinutes = cost.Time.TryGet(nextResearchLevel);
						}

						// Config times are minutes, so 5 minutes become 300 seconds. This total
						// comes from config, while EndTime comes from the contract.
						float timeInSeconds = timeInMinutes * 60f;
						targetDescription.DeltaTimeInSeconds = isUpdate ? GetDeltaTime(timeInSeconds) : 0;
						// The text names the next level, one above the level read above.
						targetDescription.DescriptionText = $"{"Time left to research"} {infoDescription.Name} {"to Level"} {nextResearchLevel + 1}";
						targetDescription.TotalTimeInSeconds = timeInMinutes * 60f;
						targetDescription.EndTime = contract.EndTime;
					}
				}
			}

			return targetDescription;
		}
		
		private TargetDescription ComposeExplorationTask(bool isUpdate)
		{
			// Uses the exploration currently selected in Quests. The task name doubles as the
			// description, and Duration serves as the total seconds.
			var activeTask = Quests.GetActiveExplorationTask(Quests.SelectedExplorationId);

			if (activeTask == null) return null;
			
			return new TargetDescription
			{
				Name = activeTask.Name,
				DescriptionText = activeTask.Name,
				EndTime = activeTask.EndTime,
				IconPath = Quests.GetIconPath(activeTask),
				TotalTimeInSeconds = activeTask.Duration,
				DeltaTimeInSeconds = isUpdate ? GetDeltaTime(activeTask.Duration) : 0
			};
		}
	}
}
