/*
 * Computes normalized fill levels for storage buildings and hands them to SetNormalizedAmount from
 * BaseStorageMediator. When StartBuildingViewsSignal fires, a full pass runs over
 * StorageSetModel.Instances. A single building is recomputed when its game entity view is updated.
 * NormalizedStorageAmountChangedSignal supplies an already normalized value, which is forwarded
 * unchanged.
 */
using System.Collections.Generic;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.vip;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.core;
using jalnemex.core.collections;
using jalnemex.core.repositories;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace jalnemex.strategy.scene.homesite
{
    public class StorageSetMediator : BaseStorageMediator
    {
        [Inject] public EntitySetModel          EntitySetModel          { get; set; }
        [Inject] public StorageSetModel         StorageSetModel         { get; set; }
        [Inject] public ResearchService       ResearchService       { get; set; }
        [Inject] public VipService              VipService              { get; set; }
        [Inject] public NormalizedStorageAmountChangedSignal NormalizedStorageAmountChangedSignal { get; set; }
        [Inject] public GameEntityViewUpdated   GameEntityViewUpdated   { get; set; }

        public override void OnRegister()
        {
            StartBuildingViewsSignal.AddListener(OnHomesiteStarted);
            NormalizedStorageAmountChangedSignal.AddListener(HandleNormalizedStorageAmountChangedSignal);
            GameEntityViewUpdated.AddListener( OnGameEntityViewUpdated );
        }

        private void OnGameEntityViewUpdated( GameEntity gameEntity )
        {
            // Only building entities are recomputed; any other entity returns at once.
            if (!gameEntity.IsBuilding())
            {
                return;
            }

            UpdateStorageNormalizedAmounts(gameEntity.ID);            
        }

        private void OnHomesiteStarted()
        {
            UpdateAmounts();            
        }

        public override void OnRemove()
        {
            StartBuildingViewsSignal.RemoveListener(OnHomesiteStarted);
            NormalizedStorageAmountChangedSignal.RemoveListener(HandleNormalizedStorageAmountChangedSignal);
            GameEntityViewUpdated.RemoveListener( OnGameEntityViewUpdated );
        }

        private void UpdateAmounts()
        {
            foreach ( var storageModel in StorageSetModel.Instances )
            {
                UpdateStorageNormalizedAmounts( storageModel.ID );
            }
            
        }

        /// <summary>
        /// The capacity is built in three steps: the config capacity for the entity type, currency
        /// and level, then the research increase, then the VIP increase; the stored amount is
        /// divided by that final value.
        /// </summary>
        private void UpdateStorageNormalizedAmounts( int entityID )
        {
            List<StorageMutableModel> storageModels = StorageSetModel.GetStorageModelsByID(entityID);
            // If there is no storage for this ID, or no entity model, there is nothing to
            // normalize, so both cases return without touching the view.
            if (storageModels.Count <= 0)
            {
                return;
            }
            
            EntityMutableModel entityModel = EntitySetModel.GetEntityModelByID(entityID);
            if (entityModel == null)
            {
                return;
            }

            // Only the first storage model is used: its ID becomes the key passed to
            // SetNormalizedAmount, and its currency and amount drive the calculation.
            entityID = storageModels[0].ID;

            int level = entityModel.Level;
            EntityType entityType = entityModel.Type;
            StorageConfigEntry description = StorageService.GetStorageDescription(entityType, storageModels[0].CurrencyType);
            // The per-level capacity is read for the entity's current level before the research
            // and VIP increases are applied in turn.
            int coreCapacity = ResearchService.GetIncreasedStorageCapacity( description.Capacity.TryGet( level ) );
            int vipCapacity = VipService.GetIncreasedStorageCapacity( coreCapacity );
            SetNormalizedAmount( entityID, storageModels[0].Amount / vipCapacity);
        }

        private void HandleNormalizedStorageAmountChangedSignal( int entityID, CurrencyType currencyType, float amountNormalized )
        {
            SetNormalizedAmount(entityID, amountNormalized );
        }
    }
}
