using jalnemex.core.collections;
using jalnemex.core.pools;
using jalnemex.strategy.animation;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.loot;
using jalnemex.strategy.scene.homesite;

namespace jalnemex.strategy.scene.battlesite
{
    /// <summary>
    /// Shows how full the enemy's storages are: the loot a storage still holds against its capacity.
    /// Refreshed when the building views start and whenever loot is taken from a storage.
    /// </summary>
    public class BattleStorageMediator : BaseStorageMediator
    {
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntityLootService EntityLootService { get; set; }

        [Inject]
        public EntityCurrencyAnimationSignal EntityCurrencyAnimationSignal { get; set; }

        public override void OnRegister()
        {
            StartBuildingViewsSignal.AddListener(UpdateAmounts);
            EntityCurrencyAnimationSignal.AddListener(HandleEntityCurrencyAnimationSignal);
        }

        public override void OnRemove()
        {
            StartBuildingViewsSignal.RemoveListener(UpdateAmounts);
            EntityCurrencyAnimationSignal.RemoveListener(HandleEntityCurrencyAnimationSignal);
        }

        private void UpdateAmounts()
        {
            foreach (var entityID in EntitySetModel.EntityInstances.Keys)
            {
                UpdateNormalizedAmount(entityID);
            }
        }

        private void HandleEntityCurrencyAnimationSignal(int entityID, CurrencyType currencyType)
        {
            UpdateNormalizedAmount(entityID);
        }

        /// <summary>
        /// Only the storage's first currency counts, as at home; buildings that store nothing are
        /// skipped.
        /// </summary>
        private void UpdateNormalizedAmount(int entityID)
        {
            var entity = EntitySetModel.GetEntityModelByID(entityID);
            if (entity == null)
            {
                return;
            }

            var currencies = ListPool<CurrencyType>.Allocate();
            if (StorageService.GetStorageCurrencies(entity.Type, currencies))
            {
                var description = StorageService.GetStorageDescription(entity.Type, currencies[0]);
                var capacity = description == null ? 0 : description.Capacity.TryGet(entity.Level);
                var remaining = EntityLootService.GetEntityRemainingLoot(entityID, currencies[0]);
                SetNormalizedAmount(entityID, capacity > 0 ? remaining / (float)capacity : 0f);
            }
            ListPool<CurrencyType>.Free(ref currencies);
        }
    }
}
