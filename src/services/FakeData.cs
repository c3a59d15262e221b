/*
 * Saves and loads the player's game state through a list of save/load pipelines, one per
 * repository, and repairs the loaded state afterwards. Initialize builds the pipelines once
 * dependencies are injected. SaveData normalizes units, writes every pipeline in list order, then
 * saves the player. LoadData reads every pipeline in list order and then runs PostLoad, which
 * drops units left in an attack, replays troop contracts against the current time and any
 * training-center boost, fills in missing collector records and config IDs, and adds research
 * entries. GetEndDateTime shortens a running contract by the time a boost overlapped it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.core.persistance;
using jalnemex.core.context;
using Assets.Scripts.serialization;
using jalnemex.strategy.army;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.contracts.model.serialization;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.boost;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.entity.tumbstone;
using jalnemex.strategy.player;
using jalnemex.strategy.scene.loading;
using Assets.Scripts.serialization.universal;

namespace jalnemex.strategy.services
{
    public class FakeData
    {
        /// <summary>
        /// Null until Initialize runs, so SaveData or LoadData called earlier throws on the
        /// foreach.
        /// </summary>
        public List<ISaveLoadPipeline> SaveLoadPipelines;

        #region Dependinces
        [Inject]
        public ICrudRepository<UnitRuntimeData> UnitMutableModels { get; set; }
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }
        [Inject]
        public IComponentRepository<UnitTypeData, EntityType> UnitTypeDatas { get; set; }
        [Inject]
        public IReadOnlyRepository<TumbstoneData> TumbstoneData { get; set; }
        [Inject]
        public ICrudRepository<Contract> Contracts { get; set; }
        [Inject]
        public IComponentRepository<ArmyUnitTimeUpgradeMutableModel, int> ArmyUnitTimeUpgradeMutableModels { get; set; }
        [Inject]
        public BuilderService BuilderService { get; set; }
        [Inject]
        public BoostService BoostService { get; set; }
        [Inject]
        public LoadingModel LoadingModel { get; set; }
        [Inject]
        public PlayerService PlayerService { get; set; }
        /// <summary>
        /// Initialize takes the entity dictionary from this player-bound context rather than from
        /// the EntitySetModel property.
        /// </summary>
        [Inject(BindingType.Player)]
        public JalnemexContext JalnemexContext { get; set; }
        [Inject]
        public ContractService ContractService { get; set; }
        #endregion

        public void SaveData()
        {
            // While a reset is in progress nothing is written, not even the player.
            if (LoadingModel.Reseting)
                return;
            // Must run before the pipelines so the converted unit types are what gets written.
            OnPreSave();
            foreach (var pipeline in SaveLoadPipelines)
                pipeline.Save();
            // The player is saved after all pipelines.
            PlayerService.Save(false);
        }

        public void LoadData()
        {
            foreach (var pipeline in SaveLoadPipelines)
                pipeline.Load();
            // PostLoad depends on the repositories the pipelines just filled, so it has to come
            // after every Load.
            PostLoad();
        }
        public void PostLoad()
        {
            // Attack units go first, before contracts, collectors and research are recalculated.
            RemoveUnitsFromAttack();
            CalculateContracts();
            UpdateBuilders();
            RecalculateCollectors();
            RecalculateResearches();
        }

        [Inject]
        public ResearchService ResearchService { get; set; }
        void RecalculateResearches()
        {
            // Pooled list, returned to the pool at the end of the method.
            var researchTypes = ListPool<ResearchType>.Allocate();
            ResearchService.GetResearchTypes(researchTypes);
            for (int index = 0; index < researchTypes.Count; index++)
            {
                var type = researchTypes[index];
                // ArmyTroop research is left as it was loaded; every other type missing from the
                // loaded file is added with level 0 (a loaded one keeps its level).
                if(type == ResearchType.ArmyTroop)
                    continue;
                ResearchMutableModels.Add(new ResearchMutableModel { Type = type, Level = 0 } );
            }
			
			ListPool<ResearchType>.Free(ref researchTypes);
        }

        [Inject]
        public CollectorSetModel CollectorSetModel { get; set; }
        [Inject]
        public CollectorService CollectorService { get; set; }
        [Inject]
        public GameConfigs GameConfigs { get; set; }
        /// <summary>
        /// For each entity whose type is listed in CollectorSetModel, creates a collector through
        /// CollectorService when none is owned by that entity ID, or sets a zero ConfigID from the
        /// GameConfigs entry for the entity type; if no entry exists the ConfigID stays 0.
        /// </summary>
        public void RecalculateCollectors()
        {
            foreach (var entityModelKeyVal in EntitySetModel.EntityInstances)
            {
                var entityModel = entityModelKeyVal.Value;
                var entityType = entityModel.Type;
                if (!CollectorSetModel.EntityTypes.Contains(entityType))
                    continue;
                var collectorModel = CollectorMutableModels.GetByOwner(entityModel.ID);
                if (collectorModel == null)
                    CollectorService.TryAdd(entityModel.ID, entityType);
                else if (collectorModel.ConfigID == 0)
                {
                    var config = GameConfigs.Get<CollectorConfigEntry>(entityType, null);
                    if (config != null)
                        collectorModel.ConfigID = config.ID;
                }
            }
        }

        void UpdateBuilders()
        {
        }

        /// <summary>
        /// Replays troop contracts in creation order as a queue that runs one at a time: finished
        /// ones pass their end time on as the next start, and the walk stops after the first
        /// contract that is still running at the current time.
        /// </summary>
        void CalculateContracts()
        {
            var dateTimeNow = ContractService.DateTimeNow();

            var trainingCenterEntity = 
                EntitySetModel.GetFirstEntityModelByType(EntityType.TrainingCenter);

            // Both stay at MinValue when there is no training center or no recent boost, which
            // makes GetEndDateTime see the boost ending before any contract start and apply no
            // reduction.
            var boostStartTimestamp = DateTime.MinValue; //when boost started
            var boostReachEndTimestamp = DateTime.MinValue; //when boost would normally end
            // A multiplier of 1 also cancels the boost term in GetEndDateTime.
            var boostMultiplier = 1f;
            if (trainingCenterEntity != null)
            {
                var boostDescription = BoostService.GetEntityBoostDescription (EntityType.TrainingCenter);
                var trainingCenterProductionBoost = BoostService.GetRecentBoostModelByID(trainingCenterEntity.ID);
                boostMultiplier = boostDescription.Multiplier;
                if(trainingCenterProductionBoost!=null)
                {
                    boostStartTimestamp = trainingCenterProductionBoost.BoostStartTimestamp;
                    boostReachEndTimestamp = trainingCenterProductionBoost.GetBoostEndTime(boostDescription.TimeDuration);
                }
            }

            var contracts = ListPool<Contract>.Allocate();
            ContractService.GetTroopContracts(contracts);
            // Sorting by creation time ascending is what lets each finished contract's end time
            // become the next queued contract's start.
            contracts.Sort(ContractCreatedComparerAscending.Default);

            // Checked at the top of the next iteration, so the running contract is processed and
            // every later contract is left untouched.
            var foundRunning = false;

            // Start time handed to the next queued contract; set to the end of each contract found
            // finished.
            var startTime = DateTime.MinValue;
            for (int index = 0; index < contracts.Count; index++)
            {
                var contract = contracts[index];
                if (foundRunning)
                    break;
                switch (contract.State)
                {
                    // A queued contract starts at startTime and ends Duration seconds later.
                    // Example: a contract that had been running ends at 10:00 while now is 10:30;
                    // a queued 600 s contract then ends at 10:10 and is Finished, and the next
                    // 3600 s contract starts at 10:10, ends at 11:10 and becomes Running.
                    case ContractState.None:
                    
                        var newEndTime = startTime.AddSeconds(contract.Duration);
                        if (newEndTime < dateTimeNow)
                        {
                            contract.State = ContractState.Finished;
                            contract.StartTime = startTime;
                            contract.Created = startTime;
                            contract.EndTime = newEndTime;
                        }
                        else
                        {
                            contract.State = ContractState.Running;
                            contract.StartTime = startTime;
                            contract.Created = startTime;
                            contract.EndTime = newEndTime;
                            foundRunning = true;
                        }
                        // Only matters when the contract finished, since a Running one ends the
                        // loop.
                        startTime = newEndTime;
                        break;
                    case ContractState.Running:
                        // The stored end time is replaced with one recomputed from the start time,
                        // the duration and the boost overlap.
                        contract.EndTime = GetEndDateTime(
                            boostStartTimestamp,
                            boostReachEndTimestamp,
                            dateTimeNow,
                            contract.StartTime,
                            contract.EndTime,
                            boostMultiplier,
                            contract.Duration);

                        if (contract.EndTime < dateTimeNow)
                        {
                            // The next queued contract starts where this one ended.
                            startTime = contract.EndTime;
                            contract.State = ContractState.Finished;
                        }
                        else
                        {
                            foundRunning = true;
                        }
                        break;
                }
            }

            ListPool<Contract>.Free(ref contracts);
        }

        /// <summary>
        /// Runs before every save, so units created in the home base are written with the
        /// PeacefulAtHome type.
        /// </summary>
        void OnPreSave()
        {
            //Upgrade PeacefulJustCreatedInHomeBase -> PeacefulAtHome

            for (int index = 0; index < UnitMutableModels.Count(); index++)
            {
                var unit = UnitMutableModels[index];
                if(unit.UnitType == UnitType.PeacefulJustCreatedInHomeBase)
                    unit.UnitType = UnitType.PeacefulAtHome;
            }
        }

        
        /// <summary>
        /// Units still of type AgressiveAttack after a load are removed from the repository.
        /// </summary>
        void RemoveUnitsFromAttack()
        {
            // Matches are collected first and removed afterwards, because removing inside the
            // indexed loop would shift later units down and skip some of them.
            var toRemove = ListPool<UnitRuntimeData>.Allocate();
            for (int index = 0; index < UnitMutableModels.Count(); index++)
            {
                var unit = UnitMutableModels[index];
                if(unit.UnitType == UnitType.AgressiveAttack)
                    toRemove.Add(unit);
            }

            foreach (var unit in toRemove)
                UnitMutableModels.Remove(unit);
            
            ListPool<UnitRuntimeData>.Free(ref toRemove);
        }

        #region Dependinces
        [Inject]
        public IComponentRepository<PlayerProductionBoost, int> PlayerProductionBoosts { get; set; }
        [Inject]
        public IComponentRepository<CollectorMutableModel, int> CollectorMutableModels { get; set; }
        [Inject]
        public IComponentRepository<ResearchMutableModel, ResearchType> ResearchMutableModels { get; set; }
        #endregion

        /// <summary>
        /// Runs after injection, so the repositories and JalnemexContext are already set when the
        /// pipelines are built.
        /// </summary>
        [PostConstruct]
        public void Initialize()
        {
            // Each pipeline binds a repository to a serializer and a file under the persistent
            // data path; some also name a Resources path as BackupPath. Most use CSV; collectors
            // and researches use JSON with SkipWrappingObject.
            SaveLoadPipelines = new List<ISaveLoadPipeline>
            {
                new SaveLoadPipeline<UnitRuntimeData>
                {
                    CollectionSerializer = new CsvCollectionSerializer<UnitRuntimeData>
                    {
                        Serializer = new UnitMutableModelSerializer()
                    },
                    Repository = UnitMutableModels,
                    DataPath = UnityPath.PersistantDataPath("units_mutable.jalnemex"),
                    BackupPath = UnityPath.Resources("data/units/mutable_default")
                },
                new SaveLoadPipeline<PlayerProductionBoost>
                {
                    CollectionSerializer = new CsvCollectionSerializer<PlayerProductionBoost>
                    {
                        Serializer = new PlayerProductionBoostSerializer()
                    },
                    Repository = PlayerProductionBoosts,
                    DataPath = UnityPath.PersistantDataPath("boosts.jalnemex"),
                    BackupPath = UnityPath.Resources("data/units/boosts")
                },
                new SaveLoadPipeline<Contract>
                {
                    CollectionSerializer = new CsvCollectionSerializer<Contract>
                    {
                        Serializer = new ContractSerializer()
                    },
                    Repository = Contracts,
                    DataPath = UnityPath.PersistantDataPath("contracts.jalnemex")
                },
                new SaveLoadPipeline<TumbstoneData>
                {
                    CollectionSerializer = new CsvCollectionSerializer<TumbstoneData>
                    {
                        Serializer = new TumbstoneSerializer()
                    },
                    Repository = TumbstoneData as ICrudRepository<TumbstoneData>,
                    DataPath = UnityPath.Resources("data/entity/tumbstones/TumbstoneData"),
                    IsDataFile = true
                },
                new SaveLoadPipeline<ArmyUnitTimeUpgradeMutableModel>
                {
                    CollectionSerializer = new CsvCollectionSerializer<ArmyUnitTimeUpgradeMutableModel>
                    {
                        Serializer = new ArmyUnitTimeUpgradeMutableModelSerializer()
                    },
                    Repository = ArmyUnitTimeUpgradeMutableModels,
                    DataPath = UnityPath.PersistantDataPath("army_unit_time_upgrade.jalnemex")
                },
                new SaveLoadPipeline<UnitTypeData>
                {
                    CollectionSerializer = new CsvCollectionSerializer<UnitTypeData>
                    {
                        Serializer = new UnitTypeDataSerializer()
                    },
                    Repository = UnitTypeDatas,
                    DataPath = UnityPath.PersistantDataPath("unit_type_data.jalnemex"),
                    BackupPath = UnityPath.Resources("data/units/type_data_default")
                },
                new SaveLoadPipeline<CollectorMutableModel>
                {
                    CollectionSerializer = new JsonCollectionDeserializer<CollectorMutableModel>
                    {
                        Serializer = new CollectorMutableModelSerializer(),
                        SkipWrappingObject = true
                    },
                    Repository = CollectorMutableModels,
                    DataPath = UnityPath.PersistantDataPath("collectors.jalnemex")
                },
                new SaveLoadPipeline<ResearchMutableModel>
                {
                    CollectionSerializer = new JsonCollectionDeserializer<ResearchMutableModel>
                    {
                        Serializer = new ResearchMutableModelSerializer(),
                        SkipWrappingObject = true
                    },
                    Repository = ResearchMutableModels,
                    DataPath = UnityPath.PersistantDataPath("researches.jalnemex")
                },
                new DictionarySaveLoadPipeline<int, EntityMutableModel>(x=>x.ID)
                {
                    CollectionSerializer = new CsvCollectionSerializer<EntityMutableModel>
                    {
                        Serializer = new EntityMutableModelSerializerNew()
                    },
                    Repository = JalnemexContext.Get<EntitySetModel>().EntityInstances,
                    DataPath = UnityPath.PersistantDataPath("entities.jalnemex"),
                    BackupPath = UnityPath.Resources("data/entity/EntityModelsDefault"),
                    IsDataFile = false
                },
            };
        }

        /// <summary>
        /// Returns the contract's start plus its duration, reduced by the boosted seconds times
        /// (multiplier - 1). The boosted seconds are the overlap of the boost window with the
        /// contract, measured up to the contract end if that has passed, otherwise up to now.
        /// Example: start 10:00, duration 3600 s, boost 9:50 to 10:20, multiplier 2, now 10:30,
        /// stored end 11:00: overlap runs 10:00 to 10:20, 1200 s, so the result is 10:00 + 3600 -
        /// 1200 = 10:40.
        /// </summary>
        public DateTime GetEndDateTime(
            DateTime boostStartTime, 
            DateTime boostEndTime, 
            DateTime dateTimeNow,
            DateTime contractStart, 
            DateTime contractEnd, 
            float boostMultiplier,
            int contractDuration)
        {
            var sum = 0d;

            // The branch picks the overlap's upper bound: the stored contract end once it is past,
            // otherwise the current time.
            if (contractEnd < dateTimeNow)
            {
                // A boost that ended before the contract started gives no reduction.
                if (boostEndTime < contractStart)
                {
                    sum = 0;
                }
                else if (boostStartTime < contractStart)
                {
                    // Boost began before the contract, so the overlap starts at the contract start
                    // and ends at the earlier of boost end and contract end.
                    var newEnd = boostEndTime < contractEnd ? boostEndTime : contractEnd;
                    sum = (newEnd - contractStart).TotalSeconds;
                }
                else if (boostStartTime > contractStart)
                {
                    // Boost began after the contract, so the overlap starts at the boost start.
                    var newEnd = boostEndTime < contractEnd ? boostEndTime : contractEnd;
                    sum = (newEnd - boostStartTime).TotalSeconds;
                }
            }
            else
            {
                if (boostEndTime < contractStart)
                {
                    sum = 0;
                }
                else if (boostStartTime < contractStart)
                {
                    // Contract still running: the overlap is cut at now if the boost is still
                    // active.
                    var newEnd = boostEndTime < dateTimeNow ? boostEndTime : dateTimeNow;
                    sum = (newEnd - contractStart).TotalSeconds;
                }
                else if (boostStartTime > contractStart)
                {
                    var newEnd = boostEndTime < dateTimeNow ? boostEndTime : dateTimeNow;
                    sum = (newEnd - boostStartTime).TotalSeconds;
                }
            }
            
            // With no overlap or a multiplier of 1, this is simply contractStart +
            // contractDuration.
            return contractStart.AddSeconds(contractDuration - sum * (boostMultiplier - 1));
        }
    }
}
