/*
 * Moves currency produced by collector buildings into the player's storage, capped by the free
 * space left for that currency. PostConstruct must run before any of the four signals fire,
 * because it subscribes the handlers that send purchase, upgrade, selection and collect events
 * into TryAdd, TryOffload or Discard. TryOffload first asks CanOffload for a refusal code. It then
 * writes the leftover amount and a new timestamp back to the shared collector model, dispatches
 * the store, sound, animation and offloaded signals, and updates per-currency statistics and
 * achievements. Discard zeroes a collector's production and restarts its timestamp.
 */
using System;
using jalnemex.core.native.android;
using jalnemex.strategy.ai;
using jalnemex.strategy.animation;
using jalnemex.strategy.core;
using jalnemex.strategy.currency;
using jalnemex.strategy.core.commerce;
using jalnemex.strategy.entity.controller;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.sound;
using jalnemex.strategy.telemetry;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.collector
{
    public class CollectorController
    {
        [Inject] public CollectorService CollectorService { get; set; }
        [Inject] public EntityBeganUpgradingSignal EntityBeganUpgradingSignal { get; set; }
        [Inject] public StorageSetModel StorageSetModel { get; set; }
        [Inject] public EntityService EntityService { get; set; }
        [Inject] public EntitySetModel EntitySetModel { get; set; }
        [Inject] public CurrencySetModel CurrencySetModel { get; set; }
        [Inject] public StoreCurrencySignal StoreCurrencySignal { get; set; }
        [Inject] public Telemetry Telemetry { get; set; }
        [Inject] public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }
        [Inject] public EntityCurrencyAnimationSignal EntityCurrencyAnimationSignal { get; set; }
        [Inject] public CollectorOffloadedSignal CollectorOffloadedSignal { get; set; }
        [Inject] public StatisticsModel StatisticsModel { get; set; }
        [Inject] public GPAchievementService GPAchievementService { get; set; }
        [Inject] public OffloadCollectorSignal OffloadCollectorSignal { get; set; }
        [Inject] public OffloadSelectedCollectorSignal OffloadSelectedCollectorSignal { get; set; }
        [Inject] public EntityPurchaseConfirmedSignal EntityPurchaseConfirmedSignal { get; set; }
        [Inject] public GameEntityService GameEntityService { get; set; }

        [PostConstruct]
        public void PostConstruct()
        {
            // Listeners stay for the controller's lifetime; RemoveBindings detaches them.
            OffloadCollectorSignal.AddListener(OnCollectorCollect);
            OffloadSelectedCollectorSignal.AddListener(OnOffloadSelectedCollector);
            EntityBeganUpgradingSignal.AddListener(OnEntityBeganUpgrading);
            EntityPurchaseConfirmedSignal.AddListener(OnPurchaseConfirmed);
        }

        /// <summary>
        /// Detaches exactly the four handlers added in PostConstruct; after this call the
        /// controller stops reacting to signals.
        /// </summary>
        public void RemoveBindings()
        {
            OffloadCollectorSignal.RemoveListener(OnCollectorCollect);
            OffloadSelectedCollectorSignal.RemoveListener(OnOffloadSelectedCollector);
            EntityBeganUpgradingSignal.RemoveListener(OnEntityBeganUpgrading);
            EntityPurchaseConfirmedSignal.RemoveListener(OnPurchaseConfirmed);
        }
        
        /// <summary>
        /// Hands every confirmed purchase to CollectorService.TryAdd with its entity type, so
        /// TryAdd decides whether the building is tracked as a collector.
        /// </summary>
        private void OnPurchaseConfirmed(int buildingID)
        {
            EntityType entityType = GameEntityService.GetEntityType(GameEntity.Building(buildingID));
            CollectorService.TryAdd(buildingID, entityType);
        }

        /// <summary>
        /// TryOffload runs before Discard so whatever fits in storage is kept before the remainder
        /// is zeroed; reversing them would throw away all production.
        /// </summary>
        private void OnEntityBeganUpgrading(int buildingID)
        {
            TryOffload(buildingID);
            Discard(buildingID);
        }
        
        private void OnOffloadSelectedCollector()
        {
            // If the selected entity is not a collector, CanOffload returns -1 and nothing
            // changes.
            int entityID = EntityService.GetSelectedEntityID();
            TryOffload(entityID);
        }

        private void OnCollectorCollect(int buildingID)
        {
            TryOffload(buildingID);
        }
        
        /// <summary>
        /// Returns a negative CanOffload code when refused, 1 when storage filled up and some
        /// production stayed on the collector, and 0 when everything was stored.
        /// </summary>
        public int TryOffload(int buildingID)
        {
            int canOffloadReturnCode = CanOffload(buildingID);
            if (canOffloadReturnCode < 0)
            {
                return canOffloadReturnCode;
            }

            CollectorMutableModel collectorModel = CollectorService.GetCollectorModel(buildingID);
            Price producedAmount = CollectorService.GetProducedAmount(collectorModel);
            CurrencyType currencyType = producedAmount.Type;
            int storageCapacity = StorageSetModel.GetCombinedCapacity(currencyType);
            int currencyAmount = CurrencySetModel.GetCurrencyAmount(currencyType);
            // Positive here, because CanOffload refuses with -2 whenever the amount already
            // reaches capacity.
            int freeSpace = storageCapacity - currencyAmount;
            // Example: capacity 1000, amount held 900, free space 100, produced 250, so deltaAdded
            // is 100, the remaining 150 stays on the collector and the method returns 1.
            int deltaAdded = freeSpace > producedAmount.Amount ? producedAmount.Amount : freeSpace;
            int remainingAmount = producedAmount.Amount - deltaAdded;
            // Only the part that did not fit is kept, and the timestamp restarts so production is
            // counted from now.
            collectorModel.ProducedAmount = remainingAmount;
            collectorModel.CollectionTimestamp = DateTime.Now;
            // The model is updated before these dispatches, so any listener that reads it sees the
            // new remaining amount.
            StoreCurrencySignal.Dispatch(deltaAdded, currencyType);
            Telemetry.EventResourcesCollected(currencyType);
            // Any currency other than Gold plays the water sound.
            PlaySoundTypeSignal.Dispatch(currencyType == CurrencyType.Gold ? UISoundType.CollectGold : UISoundType.CollectWater);
            EntityCurrencyAnimationSignal.Dispatch(collectorModel.BuildingID, currencyType);
            CollectorOffloadedSignal.Dispatch(new OffloadedAmount {ID = collectorModel.BuildingID, Amount = deltaAdded});

            // Only Gold and Water keep running totals; other currency types skip statistics and
            // achievements.
            switch (currencyType)
            {
                case CurrencyType.Gold:
                    StatisticsModel.TotalGoldCollected += deltaAdded;
                    GPAchievementService.CurrencyCollectionCountChanged(StatisticsModel.TotalGoldCollected, currencyType);
                    break;
                case CurrencyType.Water:
                    StatisticsModel.TotalWaterCollected += deltaAdded;
                    GPAchievementService.CurrencyCollectionCountChanged(StatisticsModel.TotalWaterCollected, currencyType);
                    break;
            }

            return remainingAmount > 0 ? 1 : 0;
        }

        /// <summary>
        /// When several conditions fail, the order of the checks decides the code: -1 no collector
        /// model, -2 storage full, -3 entity still building or upgrading, -4 currency has no
        /// instance, -5 below the collection threshold, 0 allowed.
        /// </summary>
        public int CanOffload(int buildingID)
        {
            CollectorMutableModel collectorModel = CollectorService.GetCollectorModel(buildingID);

            if (collectorModel == null)
            {
                return -1;
            }

            CurrencyType currencyType = CollectorService.GetCurrencyType(buildingID);
            int storageCapacity = StorageSetModel.GetCombinedCapacity(currencyType);
            int currencyAmount = CurrencySetModel.GetCurrencyAmount(currencyType);

            if (currencyAmount >= storageCapacity)
            {
                return -2;
            }

            EntityMutableModel entityModel = EntitySetModel.GetEntityModelByID(buildingID);
            if (entityModel.EntityState == EntityStateType.Building || entityModel.EntityState == EntityStateType.Upgrading)
            {
                return -3;
            }

            if (!CurrencySetModel.CurrencyInstances.ContainsKey(currencyType))
            {
                return -4;
            }

            if (!CollectorService.IsAboveCollectionThreshold(buildingID))
            {
                return -5;
            }

            return 0;
        }

        /// <summary>
        /// Does nothing for buildings without a collector model; otherwise production restarts from
        /// zero at the current time.
        /// </summary>
        public void Discard(int buildingID)
        {
            CollectorMutableModel collectorModel = CollectorService.GetCollectorModel(buildingID);
            if (collectorModel == null)
            {
                return;
            }

            collectorModel.CollectionTimestamp = DateTime.Now;
            collectorModel.ProducedAmount = 0;
        }
        
        /// <summary>
        /// Same as the overload above, but the caller chooses the timestamp that production
        /// restarts from.
        /// </summary>
        public void Discard(int buildingID, DateTime dateTime)
        {
            CollectorMutableModel collectorModel = CollectorService.GetCollectorModel(buildingID);
            if (collectorModel == null)
            {
                return;
            }

            collectorModel.CollectionTimestamp = dateTime;
            collectorModel.ProducedAmount = 0;
        }
    }
}
