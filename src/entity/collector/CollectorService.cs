/*
 * Answers questions about collectors by joining three sources. Each collector's progress record is
 * found by its building's entity ID, its config entry by ConfigID, and the building's current
 * level through GameEntityService. Production rates come from the per-level table and are raised
 * by research and then by VIP bonuses. The amount ready to collect is the hours since the last
 * collection times that rate, floored and capped at the level's capacity, plus the stored
 * ProducedAmount. Collectors are only added for entity types listed in CollectorSetModel.
 */
#region

using System;
using jalnemex.strategy.ai;
using System.Linq;
using jalnemex.core.collections;
using jalnemex.core.repositories;
using jalnemex.strategy.core;
using jalnemex.strategy.core.commerce;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.vip;
using UnityEngine;
using strange.extensions.signal.impl;

#endregion

namespace jalnemex.strategy.entity.collector
{
    public class CollectorService
    {
        #region REST FUNCTIONS

        [Inject]
        public ResearchService ResearchService { get; set; }

        [Inject]
        public VipService VipService { get; set; }

        [Inject]
        public CollectorSetModel CollectorSetModel { get; set; }

        [Inject]
        public IComponentRepository<CollectorMutableModel, int> CollectorMutableModels { get; set; }

        [Inject]
        public IComponentRepository<CollectorConfigEntry, EntityType> CollectorConfigEntrys { get; set; }

        [Inject]
        public GameEntityService GameEntityService { get; set; }

        /// <summary>
        ///     Description:
        ///     Returns the CollectorMutableMode instance pertaining to the MutableEntityModelID
        /// </summary>
        /// <param name="entityID"> Pass the ID of the entity. </param>
        public CollectorMutableModel GetInstance(int entityID)
        {
            return CollectorMutableModels.GetByOwner(entityID);
        }

        /// <summary>
        ///     Description:
        ///     Returns whether there is a collector instance associated with an entity ID
        /// </summary>
        public bool HasInstance(int entityID)
        {
            return CollectorMutableModels.Exists(entityID);
        }

        /// <summary>
        /// Scans in order and returns the first config whose currency matches, or null when none
        /// does.
        /// </summary>
        private CollectorConfigEntry GetDescription(CurrencyType currencyType)
        {
            for (var i = 0; i < CollectorConfigEntrys.Count(); i++)
            {
                var item = CollectorConfigEntrys[i];
                if (item.CurrencyType == currencyType)
                {
                    return item;
                }
            }

            return null;
        }

        public CollectorConfigEntry GetConfigEntry(int buildingID)
        {
            var item = CollectorMutableModels.GetByOwner(buildingID);
            return item == null ? null : CollectorConfigEntrys.GetByID(item.ConfigID);
        }

        /// <summary>
        /// Same scan as GetDescription, but reports only whether a match exists.
        /// </summary>
        public bool HasDescription(CurrencyType currencyType)
        {
            for (var i = 0; i < CollectorConfigEntrys.Count(); i++)
            {
                var item = CollectorConfigEntrys[i];
                if (item.CurrencyType == currencyType)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sums the boosted per-hour rate of every collector producing the given currency. Example:
        /// two gold collectors whose boosted rates are 100 and 150 give 250.
        /// </summary>
        public float GetCombinedProductionRate(CurrencyType currencyType)
        {
            var rate = 0f;
            for (var i = 0; i < CollectorMutableModels.Count(); i++)
            {
                var item = CollectorMutableModels[i];
                var configID = item.ConfigID;
                var collectorConfigEntry = CollectorConfigEntrys.GetByID(configID);

                // Collectors of other currencies are skipped before their building level is looked
                // up.
                if (collectorConfigEntry.CurrencyType != currencyType)
                {
                    continue;
                }

                var entity = GameEntity.Building(item.BuildingID);
                var level = GameEntityService.GetLevel(entity);

                // The level table supplies the base rate; the research bonus is applied before the
                // VIP bonus, the same order as in RealProductionRate.
                var value = collectorConfigEntry.ProductionRate.TryGet(level);
                var type = collectorConfigEntry.CurrencyType;
                value = ResearchService.GetIncreasedProductionRate(value, type);
                value = VipService.GetIncreasedProductionRate(value, currencyType);

                rate += value;
            }

            return rate;
        }

        public float GetRealProductionRate(CollectorMutableModel item)
        {
            var entity = GameEntity.Building(item.BuildingID);
            var level = GameEntityService.GetLevel(entity);
            return GetRealProductionRate(item, level);
        }

        public float GetRealProductionRate(CollectorMutableModel item, int level)
        {
            var configID = item.ConfigID;
            return RealProductionRate(level, configID);
        }

        /// <summary>
        /// Per-hour rate for a config at a given level: the table value, then the research bonus,
        /// then the VIP bonus.
        /// </summary>
        public float RealProductionRate(int level, int configID)
        {
            var entry = CollectorConfigEntrys.GetByID(configID);
            var value = entry.ProductionRate.TryGet(level);
            var type = entry.CurrencyType;
            value = ResearchService.GetIncreasedProductionRate(value, type);
            value = VipService.GetIncreasedProductionRate(value, entry.CurrencyType);
            return value;
        }

        public bool RemoveCollector(int entityID)
        {
            var item = CollectorMutableModels.GetByOwner(entityID);
            return CollectorMutableModels.Remove(item);
        }

        public bool Add(CollectorMutableModel model)
        {
            return CollectorMutableModels.Add(model);
        }

        /// <summary>
        /// Only types in CollectorSetModel.EntityTypes get a collector. The new record starts its
        /// clock now with ProducedAmount at zero, so nothing is ready to collect yet.
        /// </summary>
        public bool TryAdd(int entityID, EntityType entityType)
        {
            // check whether if this can be collected
            if (!CollectorSetModel.EntityTypes.Contains(entityType))
            {
                return false;
            }

            // config.ID is read directly, so any eligible type needs a config entry here.
            var config = CollectorConfigEntrys.GetByOwner(entityType);

            var model = new CollectorMutableModel
            {
                BuildingID = entityID,
                CollectionTimestamp = DateTime.Now,
                ConfigID = config.ID
            };

            return Add(model);
        }

        public CollectorMutableModel GetCollectorModel(int entityID)
        {
            var item = CollectorMutableModels.GetByOwner(entityID);
            return item;
        }

        /// <summary>
        /// True once the ready amount exceeds capacity times the level's threshold fraction.
        /// Example: capacity 1000 and threshold 0.8 give 800, so 801 ready returns true and exactly
        /// 800 returns false.
        /// </summary>
        public bool IsAboveCollectionThreshold(int entityID)
        {
            var model = GetCollectorModel(entityID);
            if (model == null)
            {
                return false;
            }

            var level = GameEntityService.GetLevel(GameEntity.Building(entityID));
            var collectorConfigEntry = CollectorConfigEntrys.GetByID(model.ConfigID);

            var threshold = collectorConfigEntry.CollectionThreshold.TryGet(level);
            var capacity = collectorConfigEntry.Capacity.TryGet(level);
            var cap = capacity * threshold;

            return GetProducedAmount(model).Amount > cap;
        }

        public CurrencyType GetCurrencyType(int entityID)
        {
            var model = GetCollectorModel(entityID);
            if (model == null)
            {
                return CurrencyType.None;
            }

            var item = CollectorConfigEntrys.GetByID(model.ConfigID);
            return item.CurrencyType;
        }

        /// <summary>
        /// The ready amount is the time-based production, capped at capacity, plus the stored
        /// ProducedAmount. The cap applies only to the first part, so the sum can exceed capacity.
        /// Example: 60 per hour over 2.5 hours with capacity 100 and 20 stored gives min(150, 100)
        /// + 20 = 120.
        /// </summary>
        public Price GetProducedAmount(CollectorMutableModel model)
        {
            if (model == null)
            {
                return Price.Empty;
            }

            var entityID = model.BuildingID;
            var level = GameEntityService.GetLevel(GameEntity.Building(entityID));
            var item = CollectorConfigEntrys.GetByID(model.ConfigID);

            var rate = GetRealProductionRate(model);
            var capacity = item.Capacity.TryGet(level);

            var fP = GetProducedAmount(model, rate, capacity);
            var fS = model.ProducedAmount;
            var fP1 = fP + fS;

            return new Price
            {
                Amount = fP1,
                Type = item.CurrencyType
            };
        }

        public int GetProducedAmount(CollectorMutableModel model, float productionRate, int capacity)
        {
            var timeInHours = (float) (DateTime.Now - model.CollectionTimestamp).TotalHours;
            return GetProducedAmount(productionRate, capacity, timeInHours);
        }

        /// <summary>
        /// Floors before capping: a rate of 40 over 1.9 hours gives 76, and with capacity 50 the
        /// result is 50.
        /// </summary>
        public int GetProducedAmount(float productionRate, int capacity, float timeInHours)
        {
            var producedAmount = Mathf.FloorToInt(productionRate * timeInHours);
            return Mathf.Min(producedAmount, capacity);
        }

        /// <summary>
        /// Full when the ready amount, stored part included, reaches capacity; a missing collector
        /// or config reports false.
        /// </summary>
        public bool IsCollectorFull(int buildingID)
        {
            var instance = GetInstance(buildingID);
            if (instance == null)
            {
                return false;
            }

            var entity = GameEntity.Building(buildingID);
            var level = GameEntityService.GetLevel(entity);
            var collectorConfigEntry = CollectorConfigEntrys.GetByID(instance.ConfigID);

            if (collectorConfigEntry == null)
            {
                return false;
            }

            var capacity = collectorConfigEntry.Capacity.TryGet(level);
            var producedAmount = GetProducedAmount(instance).Amount;
            return producedAmount >= capacity;
        }

        /// <summary>
        /// Hours of a boost that overlap production since the last collection. If the collection
        /// came before the boost start, this is the hours since the boost began, capped at its
        /// duration. If the collection falls inside the boost window, it runs from the collection
        /// to the earlier of now and the boost end; otherwise it is 0. Example: a 2-hour boost from
        /// 10:00, collection at 10:30 and now 13:00 give 1.5. A collection exactly at the boost
        /// start matches neither branch and returns 0.
        /// </summary>
        public float CalculateBoostCollectionTime(DateTime CollectionTimestamp, DateTime BoostStartTimestamp, float boostDuration)
        {
            var time = 0f;
            if (CollectionTimestamp < BoostStartTimestamp)
            {
                var t2 = (float) (DateTime.Now - BoostStartTimestamp).TotalHours;
                time = Mathf.Min(t2, boostDuration);
            }
            else if (BoostStartTimestamp < CollectionTimestamp && CollectionTimestamp < BoostStartTimestamp.AddHours(boostDuration))
            {
                var time2 = BoostStartTimestamp.AddHours(boostDuration) > DateTime.Now ? DateTime.Now : BoostStartTimestamp.AddHours(boostDuration);
                time = (float) (time2 - CollectionTimestamp).TotalHours;
            }

            return time;
        }

        #endregion
    }
}
