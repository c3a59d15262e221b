/*
 * Starts research when a research purchase is confirmed. It checks that research may run, builds a
 * research contract whose duration comes from the upgrade or cost tables, dispatches the started
 * signal, sends an "update_research" request, records telemetry and hands the contract to the
 * contract service, launching it only if creation succeeds. A confirmed finish-now purchase
 * instead dispatches a speed-up for each research contract of that type. Listeners are added after
 * injection and removed when the context is destroyed.
 */
using jalnemex.core;
using jalnemex.core.collections;
using jalnemex.core.context;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.contracts.controller;
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.purchases.controller;
using jalnemex.strategy.telemetry;
using jalnemex.strategy.services;
using jalnemex.strategy.http;
using UnityEngine;

namespace jalnemex.strategy.entity.laboratory
{
	public class ResearchController : IContextLifetimeAware
	{
		[Inject]
		public IComponentRepository<UnitTypeData, EntityType> UnitTypeDatas { get; set; }

		[Inject]
		public ResearchService ResearchService { get; set; }

		[Inject]
		public ContractService ContractService { get; set; }

		[Inject]
		public HttpService HttpService { get; set; }

		[Inject]
		public Telemetry Telemetry { get; set; }

		[Inject]
		public ResearchPurchaseConfirmedSignal ResearchPurchaseConfirmedSignal { get; set; }

		[Inject]
		public ResearchFinishNowPuchaseConfirmedSignal ResearchFinishNowPuchaseConfirmedSignal { get; set; }

		[Inject]
		public ResearchTypeUpgradeStartedSignal ResearchTypeUpgradeStartedSignal { get; set; }

		[Inject]
		public ContractController ContractController { get; set; }

		[Inject]
		public ContractLaunchSignal ContractLaunchSignal { get; set; }

		[Inject]
		public ContractCollectSignal ContractCollectSignal { get; set; }

		[Inject]
		public ContractSpeedupSignal ContractSpeedupSignal { get; set; }

		[Inject]
		public EntityUpgradeService EntityUpgradeService { get; set; }

		[Inject]
		public UnitService UnitService { get; set; }


		[Inject]
		public EntityService EntityService { get; set; }


		[PostConstruct]
		private void PostConstruct()
		{
			ResearchPurchaseConfirmedSignal.AddListener(OnResearchPurchaseConfirmed);
			ResearchFinishNowPuchaseConfirmedSignal.AddListener(OnResearchPurchaseNowConfirmed);
		}

		public void OnContextStart(JalnemexContext context)
		{
			
		}

		public void OnContextDestroy(JalnemexContext context)
		{
			// Pairs with the registrations in PostConstruct, so a destroyed context's controller
			// stops reacting to purchases.
			ResearchPurchaseConfirmedSignal.RemoveListener(OnResearchPurchaseConfirmed);
			ResearchFinishNowPuchaseConfirmedSignal.RemoveListener(OnResearchPurchaseNowConfirmed);
		}

		private void OnResearchPurchaseNowConfirmed(ResearchType researchType, int i)
		{
			Debug.LogError("OnResearchPurchaseNowConfirmed");
			var contracts = ListPool<Contract>.Allocate();
			ContractService.GetResearchContracts(contracts);

			for (var index = 0; index < contracts.Count; index++)
			{
				var contract = contracts[index];
				// Each contract is filtered again by contract type and by subtype. The subtype
				// holds the ResearchType as an int, as CreateResearchContract sets it.
				if (contract.Type != ContractType.Research)
				{
					continue;
				}

				if (contract.ContractSubType != (int)researchType)
				{
					continue;
				}

				// Every matching contract gets a speed-up, not only the first one.
				ContractSpeedupSignal.Dispatch(contract);
			}

			ListPool<Contract>.Free(ref contracts);
		}

		private void OnResearchPurchaseConfirmed(ResearchType researchType, int i)
		{
			// The int argument is passed on as the entity ID.
			ExecuteResearch(researchType, i);
		}

		public bool ExecuteResearch(ResearchType type, int entityID)
		{
			var canExecute = CanExecuteResearch(type, entityID);
			if (!canExecute)
			{
				// Returns before building any contract or sending anything when a check fails.
				return false;
			}

			var contract = CreateResearchContract(type, entityID);
			
			// The started signal, HTTP request and telemetry all run before CreateContract, so
			// they happen even when it returns false.
			ResearchTypeUpgradeStartedSignal.Dispatch(type, entityID);

			HttpService.Request("update_research");

			Telemetry.StartResearch(type, entityID);

			var didCreateContract = ContractService.CreateContract(contract);

			if (didCreateContract)
			{
				ContractLaunchSignal.Dispatch(contract);
			}

			// The result reports whether the contract was created; only a created contract is
			// launched.
			return didCreateContract;

		}

		public Contract CreateResearchContract(ResearchType type, int entityID)
		{
			float time;
			switch (type)
			{
				// Troop research time comes from the unit type's upgrade table at its current
				// level, reduced by ResearchService. Every other type uses its own cost table at
				// its current research level.
				case ResearchType.ArmyTroop:
					{
						var unitTypeData = this.UnitTypeDatas.GetByID(entityID);
						var level = unitTypeData.Level;
						var model = this.EntityUpgradeService.GetUpgradeConfigEntry(unitTypeData.EntityType);
						time = ResearchService.GetReducedArmyResearchTime(model.Time.TryGet(level));
					}
					break;
				default:
					{
						var data = this.ResearchService.GetCostDescriptions(type);
						var level = this.ResearchService.GetResearchLevel(type);
						time = data.Time.TryGet(level);
					}
					break;
			}

			//minutes to seconds
			var duration = time * 60;

			//Get a valid first entity id
			var firstEntityID = this.EntityService.GetFirstEntityID(EntityType.ArmyLaboratory);

			// The int cast truncates the duration to whole seconds: 2.5 minutes gives 150, and
			// 0.01 minutes gives 0. EntityId is the first army laboratory, while TargetEntity
			// keeps the researched ID.
			return new Contract
			{
				Type = ContractType.Research,
				ContractSubType = (int)type,
				State = ContractState.None,
				Duration = (int)duration,
				EntityId = firstEntityID,
				TargetEntity = entityID
			};
		}

		public bool CanExecuteResearch(ResearchType type, int entityID)
		{
			return GetExecuteResearchError(type, entityID).IsNone;
		}

		/// <summary>
		/// The result of the research checks. IsNone means research may start, and Value is set
		/// only for RESEARCH_FACILITY_LEVEL, where it holds the laboratory level needed.
		/// </summary>
		public struct ResearchError
		{
			public enum ErrorType
			{
				UNKNOWN_ENTITY_ID,
				OTHER_RESEARCH_IN_PROGRESS,
				MAX_LEVEL_REACHED,
				RESEARCH_FACILITY_LEVEL,
				/// <summary>
				/// None is the last member, so a default ResearchError has Type UNKNOWN_ENTITY_ID,
				/// which is 0, rather than None.
				/// </summary>
				None
			}

			public ErrorType Type;
			public int Value;
			public bool IsNone => Type == ErrorType.None;

			public static ResearchError FromType(ErrorType type)
			{
				return new ResearchError
				{
					Type = type
				};
			}
		}

		/// <summary>
		/// Only ArmyTroop is checked, and any other research type returns None. Checks run in the
		/// order unknown entity, table max level, laboratory cap, busy laboratory, and the first
		/// failure is returned.
		/// </summary>
		public ResearchError GetExecuteResearchError(ResearchType type, int entityID)
		{
			switch (type)
			{
				case ResearchType.ArmyTroop:
					{
						var unitTypeData = this.UnitTypeDatas.GetByID(entityID);
						if (unitTypeData == null)
						{
							return ResearchError.FromType(ResearchError.ErrorType.UNKNOWN_ENTITY_ID);
						}
						var upgradeData = EntityUpgradeService.GetUpgradeConfigEntry(unitTypeData.EntityType);

						var currentLvl = unitTypeData.Level;
						var nextLvl = currentLvl + 1;
						// Compares for equality with the table's max level, which is the highest
						// price key plus one.
						if (upgradeData.IsMaxLevelReached(currentLvl))
						{
							return ResearchError.FromType(ResearchError.ErrorType.MAX_LEVEL_REACHED);
						}

						var unlockData = this.ResearchService.GetArmyMaxLevelDescription(unitTypeData.EntityType);
						var armyEntityLvl = this.EntityService.GetEntityInstanceLevel(EntityType.ArmyLaboratory);
						// This is the highest unit level the current laboratory level allows for
						// this unit type. Reaching it reports the laboratory level needed for the
						// next unit level.
						var maxArmyEntityLevel = this.ResearchService.GetArmyMaxLevel(unitTypeData.EntityType, armyEntityLvl);

						var isMaxLevelReached = currentLvl >= maxArmyEntityLevel;
						// The lookup returns a zero-based position, so 1 is added: position 2
						// becomes laboratory level 3. A lookup of -1 becomes Value 0.
						var reqArmyLabLvl = unlockData.GetRequiredArmyLaboratoryLevelForUpgrade(nextLvl) + 1; //level of unit are not sync with AL

						if (isMaxLevelReached)
						{
							return new ResearchError
							{
								Type = ResearchError.ErrorType.RESEARCH_FACILITY_LEVEL,
								Value = reqArmyLabLvl
							};
						}

						// Busy only when some laboratory is researching and IsEntityResearched is
						// false for this type and entity.
						var isBusy = this.ResearchService.IsAnyLaboratoryResearching() && !this.ResearchService.IsEntityResearched(type, entityID);
						if (isBusy)
						{
							return ResearchError.FromType(ResearchError.ErrorType.OTHER_RESEARCH_IN_PROGRESS);
						}
					}
					break;
			}

			return ResearchError.FromType(ResearchError.ErrorType.None);
		}
	}
}
