/*
 * Builds, checks and times contracts kept in an injected repository: troop training, building,
 * upgrade, obstacle removal, downgrade and research. The Create* methods first run a CanCreate*
 * eligibility check. They then derive a duration from configs, reduced first by research and then
 * by VIP. The troop factory stores its contract itself; the others return theirs without storing
 * it. CreateContract stamps Created, stores a contract and fires the created and state-changed
 * signals. All time arithmetic goes through DateTimeNow. Troop queue helpers sort by creation time
 * and weigh queued units against the unit service's housing capacity.
 */
using jalnemex.strategy.entity;
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.injector.api;
using jalnemex.core.repositories;
using jalnemex.core.persistance;
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.strategy.army;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.entity.upgrade;
using UnityEngine;
using jalnemex.strategy.vip;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.entity.trainingCenter;

namespace jalnemex.strategy.services
{
    public class ContractService
    {
        [Inject]
        public ICrudRepository<Contract> Contracts { get; set; }

        [Inject]
        public ICrudRepository<UnitRuntimeData> UnitMutableModels { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public ContractSpeedupSignal ContractSpeedupSignal { get; set; }

        [Inject]
        public ContractCreatedSignal ContractCreatedSignal { get; set; }

		[Inject]
		public BuilderService BuilderService { get; set; }

		[Inject]
		public UnitService UnitService { get; set; }

		[Inject]
		public ICrudRepository<UnitTypeData> UnitTypeDatas { get; set; }	

        [Inject]
        public TrainingCenterModel TrainingCenterModel { get; set; }

        [Inject]
        public ContractStateChangedSignal ContractStateChangedSignal { get; set; }

        [Inject]
        public ResearchService ResearchService { get; set; }

        [Inject]
        public VipService VipService { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public GameConfigs GameConfigs { get; set; }

        [Inject]
        public EntityUpgradeService EntityUpgradeService { get; set; }

        /// <summary>
        /// Contract types that occupy a builder. Builder lookups and IsBuilderContract use this
        /// list; troop, research and downgrade contracts are not in it.
        /// </summary>
        public List<ContractType> BuilderContractTypes = new List<ContractType>() {
            ContractType.Upgrade,
            ContractType.Building,
            ContractType.ObstacleRemoval
        };

        /// <summary>
        /// Offset that DateTimeNow adds to the local clock. Creation stamps and every time-left
        /// figure here shift with it; it is zero by default.
        /// </summary>
        public TimeSpan CheatTimeSpan = new TimeSpan(0);

        /// <summary>
        /// TargetEntity holds the unit type data ID and EntityId holds the first training center.
        /// Duration is the unit's training time after research and then VIP reduction. Unlike the
        /// other factories, this one adds the contract to the repository directly, in state None,
        /// without firing signals. It returns null, storing nothing, when the unit has no time
        /// description.
        /// </summary>
        public Contract CreateTroopContract(int unitTypeDataID)
		{
			var unitTypeData = UnitTypeDatas.GetByID(unitTypeDataID);
			ArmyUnitTimeUpgradeImmutableModel unitModel =
				UnitService.GetTimeDescriptionByEntityType(unitTypeData.EntityType);
			if (unitModel == null)
				return null;
            int trainingCenterID = EntityService.GetFirstEntityID(EntityType.TrainingCenter);

			var contract = new Contract
			{
				State = ContractState.None,
				Type = ContractType.TroopTraining,
				TargetEntity = unitTypeDataID,
                Duration = this.VipService.GetReducedTrainingTime(this.ResearchService.GetReducedTrainingTime(unitModel.TrainingTimeSec)),
				EntityId = trainingCenterID
			};

			Contracts.Add(contract);
			return contract;
		}
			

		/// <summary>
		/// TargetEntity is the level being reached. The duration comes from the upgrade config for
		/// that next level, so an entity at level 3 uses level 4's time. The reduced value is
		/// truncated to int, and the contract is returned without being stored.
		/// </summary>
		public Contract CreateUpgradeContract(int entityID)
        {
            bool canCreateUpgradeContract = CanCreateUpgradeContract(entityID);
            if (!canCreateUpgradeContract)
                return null;

            EntityMutableModel model = EntitySetModel.GetEntityModelByID(entityID);
            UpgradeConfigEntry upgradeConfigEntry = EntityUpgradeService.GetUpgradeConfigEntry(model.Type);
            float duration = upgradeConfigEntry.GetUpgradeTimeInSeconds(model.Level + 1);
  
            var contract = new Contract()
            {
                Duration = (int)this.VipService.GetReducedConstructionTime(this.ResearchService.GetReducedConstructionTime(duration)),
                Type = ContractType.Upgrade,
                TargetEntity = model.Level + 1,
                EntityId = entityID
            };
            return contract;
        }

        public Contract CreateBuildContract(int entityID)
        {
			bool canCreateBuildContract = CanCreateBuildContract (entityID);
			if (!canCreateBuildContract)
				return null;

            EntityMutableModel model = EntitySetModel.GetEntityModelByID(entityID);
            var config = GameConfigs.Get<jalnemex.strategy.entity.construction.ConstructionConfigEntry>(model.Type);
            // 1000 seconds is the fallback when no construction config exists. Otherwise the
            // config Time is multiplied by 60, so Time 5 gives 300 seconds before reductions.
            float constructionTime = 1000;
            if (config != null) constructionTime = (config.Time * 60);
            var contract = new Contract()
            {
                Duration = (int)this.VipService.GetReducedConstructionTime(this.ResearchService.GetReducedConstructionTime(constructionTime)),
                Type = ContractType.Building,
                State = ContractState.None,
                EntityId = entityID
            };
            return contract;
        }

		/// <summary>
		/// Uses the same eligibility check as upgrades. It has a fixed 10-second duration with no
		/// research or VIP reduction.
		/// </summary>
		public Contract CreateObstacleRemovalContract(int entityID)
		{
			bool canCreateUpgradeContract = CanCreateUpgradeContract(entityID);
			if (!canCreateUpgradeContract)
				return null;

			var model = EntitySetModel.GetEntityModelByID(entityID);
			float time = 10;
			var contract = new Contract()
			{
				Duration = (int)time,
				Type = ContractType.ObstacleRemoval,
				State = ContractState.None,
				EntityId = entityID
			};
			return contract;
		}

		/// <summary>
		/// Zero duration, with TargetEntity one level below the current one. Eligibility is the
		/// upgrade check.
		/// </summary>
		public Contract CreateDowngradeContract(int entityID)
		{
			bool canCreateUpgradeContract = CanCreateUpgradeContract(entityID);
			if (!canCreateUpgradeContract)
				return null;

			EntityMutableModel model = EntitySetModel.GetEntityModelByID(entityID);
			int time = 0;
			var contract = new Contract()
			{
				Duration = time,
				Type = ContractType.Downgrade,
				State = ContractState.None,
				TargetEntity = model.Level - 1,
				EntityId = entityID
			};
			return contract;
		}

        /// <summary>
        /// Checks whether unitTypeDataID.Count units fit in housing. Only the first ID's housing
        /// space is used, for every entry. buffer is incremented once for each unit that still
        /// fits, so a caller can learn a partial count. Example: capacity 20, reserved 6, taken 8,
        /// unit space 2 and three units gives an available sequence 4, 2, 0, so buffer rises by 3
        /// and the check 6+6+8&lt;=20 returns true. A fourth unit would go to -2, leaving buffer at
        /// +3 and returning false.
        /// </summary>
        public bool CanCreateTroopContract(List<int> unitTypeDataID, ref int buffer)
		{
			int reservedHousingSpace = 0;
			var unitTypeData = UnitTypeDatas.GetByID(unitTypeDataID[0]);
			if (unitTypeData == null)
				return false;
			
			UnitData data = UnitService.GetModelByEntityType(unitTypeData.EntityType);
			if (data == null)
				return false;
			
			// Base capacity is scaled by the training center multiplier and rounded up, so 25 *
			// 1.1 = 27.5 becomes 28.
			int housingSpace = Mathf.CeilToInt(UnitService.GetMaximumHousingSpace()*TrainingCenterModel.HousingSpaceMultiplier);
			int takenHousingSpace = UnitService.GetBattleUnitTakenHousingSpace();

			// The pooled list must reach the Free call below before returning.
			var troopContracts = ListPool<Contract>.Allocate();
			GetTroopContracts (troopContracts);

			for (int i = 0; i < troopContracts.Count; i++) {
				Contract contract = troopContracts [i];
				// Every troop contract not yet collected reserves its unit's housing space,
				// whether it is queued, running or finished.
				if (contract.State != ContractState.Collected)
				{
					var unit = UnitTypeDatas.GetByID(contract.TargetEntity);
					var subUnitData = UnitService.GetModelByEntityType(unit.EntityType);
					if (subUnitData != null)
						reservedHousingSpace += subUnitData.HousingSpace;
				}
			}

			ListPool<Contract>.Free (ref troopContracts);

			int availableHousingSpace = housingSpace - reservedHousingSpace-takenHousingSpace;
            
			for (int i = 0; i < unitTypeDataID.Count; i++) {
				availableHousingSpace -= data.HousingSpace;
				if (availableHousingSpace >= 0)
					buffer+=1;
			}

			return data.HousingSpace*unitTypeDataID.Count + reservedHousingSpace + takenHousingSpace <= housingSpace;
		}

		/// <summary>
		/// Eligible only when all of these hold: a builder is free, some unit runtime entry has no
		/// contract, no builder-type contract exists on the entity, and the entity model exists.
		/// Troop, research or downgrade contracts on the entity do not block.
		/// </summary>
		public bool CanCreateUpgradeContract(int entityID)
		{
			if (BuilderService.GetFreeBuilderCount () == 0)
				return false;
			
			UnitRuntimeData armyUnit = UnitMutableModels.Items().FirstOrDefault((UnitRuntimeData x) => !x.HasContract);
			if (armyUnit == null)
				return false;

			List<Contract> contracts = Contracts.Items().Where((Contract x) => x.EntityId == entityID).ToList();

			foreach (Contract contract in contracts) {
				switch (contract.Type) {
				case ContractType.Building:
				case ContractType.Upgrade:
				case ContractType.ObstacleRemoval:
					return false;
				}
			}


			EntityMutableModel entityModel = EntitySetModel.GetEntityModelByID(entityID);
			if (entityModel == null)
				return false;

			return true;
		}

        public bool CanCreateBuildContract(EntityMutableModel entityMutableModel)
        {
            if (entityMutableModel == null) return false;
            return this.CanCreateUpgradeContract(entityMutableModel.ID);
        }

		public bool CanCreateBuildContract(int entityID)
		{
			return CanCreateUpgradeContract(entityID);
		}

		/// <summary>
		/// Same checks as CanCreateUpgradeContract, except it does not require a unit runtime entry
		/// without a contract.
		/// </summary>
		public bool CanCreateObstacleRemovalContract(int entityID)
		{
			if (BuilderService.GetFreeBuilderCount () == 0)
				return false;

			List<Contract> contracts = Contracts.Items().Where((Contract x) => x.EntityId == entityID).ToList();

			foreach (Contract contract in contracts) {
				switch (contract.Type) {
				case ContractType.Building:
				case ContractType.Upgrade:
				case ContractType.ObstacleRemoval:
					return false;
				}
			}


			EntityMutableModel entityModel = EntitySetModel.GetEntityModelByID(entityID);
			if (entityModel == null)
				return false;

			return true;
		}

        public bool CancelContract(Contract contract)
        {
			return false;
        }

        public bool CancelContract(int contractID)
        {
            return CancelContract(Contracts.GetByID(contractID));
        }

        /// <summary>
        /// Linear scan for the earliest EndTime among contracts of the listed types; null types
        /// means any type. Ties keep the first contract seen. Returns null when nothing matches.
        /// </summary>
        public Contract GetContractWithLowestTimeLeft(List<ContractType> types = null)
        {
			var allTypeContracts = Contracts.Items().Where(x => ((types == null) || (types.Contains(x.Type))));
            Contract result = null;
            foreach (Contract contract in allTypeContracts)
                if (result == null || contract.EndTime < result.EndTime)
                    result = contract;
            return result;
        }

		/// <summary>
		/// Returns the first matching contract in repository order, not the earliest-ending one;
		/// null types matches any type.
		/// </summary>
		public Contract GetFirstContractForEntity(int entityId, List<ContractType> types = null)
		{
			Contract result = null;
			result = Contracts.Items().FirstOrDefault(x => ((types == null) || (types.Contains(x.Type))) && x.EntityId == entityId);
			return result;
		}

		public Contract GetFirstBuilderContractForEntity(int entityId)
		{
			Contract result = GetFirstContractForEntity(entityId, BuilderContractTypes);
			return result;
		}

		public Contract GetBuilderContractsWithLowestTimeLeft()
		{
			return GetContractWithLowestTimeLeft (BuilderContractTypes);
		}

		/// <summary>
		/// Collects every contract for the entity, then filters out types not in
		/// BuilderContractTypes.
		/// </summary>
		public void GetBuilderContractsForEntity(int entityID, List<Contract> buffer)
		{
			GetContractsForEntity (entityID, buffer);
			buffer.Remove (x => !BuilderContractTypes.Contains (x.Type));
		}

        /// <summary>
        /// Appends to buffer without clearing it. The return value only says whether this entity
        /// had any contract.
        /// </summary>
        public bool GetContractsForEntity(int enitityId, List<Contract> buffer)
        {
            bool contractExists = false;
            for (int i = 0; i < Contracts.Count(); i++)
            {
                Contract contract = Contracts[i];
                if (contract.EntityId == enitityId)
                {
                    contractExists = true;
                    buffer.Add(contract);
                }
            }
            return contractExists;
        }

        /// <summary>
        /// Only None and Running count as unfinished. A contract in any other state lets this
        /// return false.
        /// </summary>
        public bool AnyNonFinishedContracts(int entityID)
        {
            for (int i = 0; i < Contracts.Count(); ++i)
            {
                var contract = Contracts[i];
                if (contract.EntityId == entityID)
                {
                    if (contract.State == ContractState.None || contract.State == ContractState.Running)
                        return true;
                }
            }
            //all are finished
            return false;
        }

        public void GetBuildingContracts(List<Contract> buffer)
        {
            foreach (Contract contract in Contracts.Items())
                if (contract.Type == ContractType.Building)
                    buffer.Add(contract);
        }

        public void GetUpgradeContracts(List<Contract> buffer)
        {
            foreach (Contract contract in Contracts.Items())
                if (contract.Type == ContractType.Upgrade)
                    buffer.Add(contract);
        }

        public bool GetResearchContracts(List<Contract> buffer)
        {
            bool contractExists = false;
            for (int i = 0; i < Contracts.Count(); i++)
            {
                Contract contract = Contracts[i];
                if (this.IsResearchContract(contract))
                {
                    contractExists = true;
                    if (buffer != null) buffer.Add(contract);
                }
            }
            return contractExists;
        }

        /// <summary>
        /// Counts entities of the type already at or above level, plus those exactly one level
        /// below that have an Upgrade contract. Example: level 5 with entities at 5, 4 (upgrading)
        /// and 3 gives count 2 of 3, so false. A positive maxCount replaces the entity total as the
        /// target. With no entities and maxCount 0, the result is true.
        /// </summary>
        public bool AreAllUpgrading(EntityType type, int level, int maxCount = 0)
        {
            var entities = ListPool<EntityMutableModel>.Allocate();
            this.EntitySetModel.GetEnttiesByType(type, entities);
            int count = 0;
            for (int i = 0; i < entities.Count; i++)
            {
                var entity = entities[i];
                if (entity.Level >= level)
                    count++;
                else if (entity.Level == (level - 1))
                {
                    foreach (Contract contract in this.Contracts.Items())
                    {
                        if (contract.EntityId == entity.ID && contract.Type == ContractType.Upgrade)
                        {
                            count++;
                            break;
                        }
                    }        
                }
            }
            var result = maxCount > 0 ? count == maxCount : count == entities.Count;
            ListPool<EntityMutableModel>.Free(ref entities);
            return result;
        }

		/// <summary>
		/// Locates contract id among troop contracts sorted by creation. It adds that contract and
		/// then the unbroken run right after it with the same TargetEntity. Example: order
		/// A(unit1), B(unit1), C(unit2), A2(unit1) starting at A yields A and B only. If id is not
		/// a troop contract, buffer is left unchanged.
		/// </summary>
		public void GetContractGroupWithSameTargetType(int id, List<Contract> buffer)
		{		
			var alltroopContracts = ListPool<Contract>.Allocate();
			Contract contract = this.Contracts.GetByID(id);
			
			this.GetTroopContracts(alltroopContracts);		
			
			alltroopContracts.Sort(ContractCreatedComparerAscending.Default);

			bool found = false;
			for (int i = 0; i < alltroopContracts.Count; i++) {
				Contract troopContract = alltroopContracts[i];

                if (!found && troopContract.ID != contract.ID)
                    continue;

				if (!found)
					buffer.Add(troopContract);
				found = true;

				Contract nextContract = null;
				if (alltroopContracts.Count > i + 1)
					nextContract = alltroopContracts [i + 1];
				if (nextContract != null && nextContract.TargetEntity == contract.TargetEntity) {
					buffer.Add (nextContract);
				}
				else
					break;				
			}

			ListPool<Contract>.Free (ref alltroopContracts);
		}

        /// <summary>
        /// Negative once EndTime has passed.
        /// </summary>
        public TimeSpan TimeSpanLeft(Contract contract)
        {
            return contract.EndTime.Subtract(this.DateTimeNow());
        }

        public float TimeLeftSeconds(Contract contract)
        {
            return (float)(contract.EndTime - this.DateTimeNow()).TotalSeconds;
        }

		/// <summary>
		/// Uses StartTime rather than the clock, so the value stays fixed while the contract runs.
		/// </summary>
		public float TotalTimeSeconds(Contract contract)
		{
			return (float)(contract.EndTime-contract.StartTime).TotalSeconds;
		}

        /// <summary>
        /// Picks the entity's first contract of any type and only dispatches the speedup signal. No
        /// timing changes here.
        /// </summary>
        public void SpeedUpContract(int entityId)
        {
            Contract contract = this.Contracts.Items().FirstOrDefault(x => x.EntityId == entityId);
            if (contract != null)
                ContractSpeedupSignal.Dispatch(contract);
        }

        public bool CanCreateUpgradeContract(EntityMutableModel entityModel)
        {
            if (entityModel == null)
                return false;
        
            return CanCreateUpgradeContract(entityModel.ID);
        }

		public bool IsBuilderContract(Contract contract)
		{
			return BuilderContractTypes.Contains (contract.Type);
		}

        public bool GetTroopContracts(IList<Contract> buffer)
        {
			bool contractExists = false;
            for (int i = 0; i < Contracts.Count(); ++i)
            {
                var contract = Contracts[i];
                if (IsTroopContract(contract))
                {
					contractExists = true;
					buffer.Add(contract);
                }
            }
			return contractExists;
        }

        public int GetTroopContractsCount()
        {
            var count = 0;
            for (int i = 0; i < Contracts.Count(); ++i)
            {
                var contract = Contracts[i];
                if (IsTroopContract(contract))
                {
                    ++count;
                }
            }
            return count;
        }

        /// <summary>
        /// Estimates the training time of the troop queue in creation order. Collected and Finished
        /// contracts are skipped. Each remaining contract subtracts its unit's housing space from
        /// the available space, and it is counted only while that space stays at or above zero.
        /// Running contracts add their remaining time and queued ones their full Duration. Example:
        /// available 5 with units of space 3, 3, 2 leaves 2 (counted), then -1 and -3 (skipped).
        /// </summary>
        public float GetTroopContractsTime(IList<Contract> buffer = null)
        {
            var troopContracts = ListPool<Contract>.Allocate();
            int availableHousingSpace = this.UnitService.GetAvailableHousingSpace();
            float result = 0.0f;

            this.GetTroopContracts(troopContracts);

            troopContracts.Sort(ContractCreatedComparerAscending.Default);
            for(int i = 0; i < troopContracts.Count;)
            {
                Contract contract = troopContracts[i];
                if(contract.State == ContractState.Collected|| contract.State == ContractState.Finished)
                {
                    ++i;
                    continue;
                }

                int unitTypeEntityID = contract.TargetEntity;
                UnitTypeData unit = this.UnitTypeDatas.GetByID(unitTypeEntityID);
                availableHousingSpace -= this.UnitService.GetHousingSpaceByUnitTypeDataID(unit.ID);

                if (availableHousingSpace >= 0)
                {
                    if (contract.State == ContractState.Running)
                        result += TimeLeftSeconds(contract);
                    else
                        result += contract.Duration;
                    if (buffer != null)
                        buffer.Add(contract);
                }
                ++i;
            }
            
            return result;
        }

        public bool IsTroopContract(Contract contract)
        {
            return contract.Type == ContractType.TroopTraining;
        }

        public bool IsResearchContract(Contract contract)
        {
            return contract.Type == ContractType.Research;
        }

        /// <summary>
        /// Created is stamped from DateTimeNow, so it includes CheatTimeSpan. Both signals fire
        /// whatever Add returns.
        /// </summary>
        public bool CreateContract(Contract contract)
        {
            contract.Created = DateTimeNow();

            bool result = Contracts.Add(contract);

            ContractCreatedSignal.Dispatch(contract);
            ContractStateChangedSignal.Dispatch();
            return result;
        }

        public bool AnyRunning(ContractType contractType)
        {
            foreach (var contract in Contracts.Items())
                if (contract.Type == contractType && contract.State == ContractState.Running)
                    return true;
            return false;
        }

        public DateTime DateTimeNow()
        {
            return DateTime.Now.Add(CheatTimeSpan);
        }

        /// <summary>
        /// Builder and research contracts can always auto-collect. Troop contracts can do so only
        /// when their unit's housing space fits the available space. Downgrade and any other type
        /// return false.
        /// </summary>
        public bool CanAutoCollect(Contract contract)
        {
            switch (contract.Type)
            {
                case ContractType.Building:
                case ContractType.Upgrade:
				case ContractType.ObstacleRemoval:
                case ContractType.Research:
                    return true;
                case ContractType.TroopTraining:
					int housingSpace = this.UnitService.GetHousingSpaceByUnitTypeDataID(contract.TargetEntity);
                    return this.UnitService.GetAvailableHousingSpace() >= housingSpace;
            }
            return false;
        }
    }
}
