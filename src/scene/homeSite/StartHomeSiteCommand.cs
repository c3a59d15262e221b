/*
 * Prepares the home site once its data is loaded. It initializes UI and data models, creates
 * missing storage records, marks entities that have running upgrade or build contracts, and
 * spreads each currency across storages. It then binds the camera, loads units, restarts building
 * views and announces that the site has started. Order matters: storage records are completed
 * before combined capacities are cached, and capacities are cached before currency division is
 * dispatched.
 */
using System.Linq;
using jalnemex.core.context;
using jalnemex.core.pools;
using jalnemex.strategy.alerts;
using jalnemex.strategy.army;
using jalnemex.strategy.army.controller;
using jalnemex.strategy.buildings;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.boost;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.entity.obstacle;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.entity.trainingCenter;
using jalnemex.strategy.missions;
using jalnemex.strategy.power;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.specialOffers;
using jalnemex.strategy.vip;
using jalnemex.strategy.battleLog;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
    public class StartHomeSiteCommand : Command
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        [Inject]
        public CameraModel CameraModel { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public StorageSetModel StorageSetModel { get; set; }

        [Inject]
        public CurrencySetModel CurrencySetModel { get; set; }

        [Inject]
        public HomeSiteStartedSignal HomeSiteStartedSignal { get; set; }

        [Inject]
        public DivideCurrencyBetweenStoragesSignal DivideCurrencyBetweenStoragesSignal { get; set; }

        [Inject]
        public TimeConversionSetModel TimeConversionSetModel { get; set; }

        [Inject]
        public UpdateBoostedEntitiesSignal UpdateBoostedEntitiesSignal { get; set; }

        [Inject]
        public UnitCountUpdatedSignal UnitCountUpdatedSignal { get; set; }

        [Inject]
        public ContractCheatHost ContractCheatHost { get; set; }

        [Inject]
        public LoadHomebaseUnitsSignal LoadHomebaseUnitsSignal { get; set; }

        [Inject]
        public SiteStartedSignal SiteStartedSignal { get; set; }

        [Inject]
        public UnlockArmyEntitiesSignal UnlockArmyEntitiesSignal { get; set; }

        [Inject]
        public BattleLogLoadSignal BattleLogLoadSignal { get; set; }

        [Inject]
        public SpecialOffersService SpecialOffersService { get; set; }

        [Inject]
        public ContractService ContractService { get; set; }

        [Inject]
        public ResearchService ResearchService { get; set; }

        [Inject]
        public PlayerProfileModel PlayerProfileModel { get; set; }

        [Inject]
        public RecalculatePowerAmountSignal RecalculatePowerAmountSignal { get; set; }

        [Inject]
        public Tutorial Tutorial { get; set; }

        [Inject]
        public VipController VipController { get; set; }

        [Inject]
        public PowerController PowerController { get; set; }

        [Inject]
        public jalnemex.strategy.missions.Missions Missions { get; set; }

        [Inject]
        public Quests Quests { get; set; }

        [Inject]
        public ShopMenuModel ShopMenuModel { get; set; }
        
        [Inject]
        public ShopShieldViewSetModel ShopShieldViewSetModel { get; set; }
        
        [Inject]
        public ShieldInfoSetModel ShieldInfoSetModel { get; set; }

        [Inject]
        public jalnemex.strategy.entity.armyCamp.ArmyCampSetModel ArmyCampSetModel { get; set; }
        
        [Inject]
        public EntityMenuSetModel EntityMenuSetModel { get; set; }

        [Inject]
        public EntityInfoViewSetModel EntityInfoViewSetModel { get; set; }

        [Inject]
        public BuildingViewController BuildingViewController { get; set; }
        
        [Inject]
        public StorageService StorageService { get; set; }


        public override void Execute()
        {
            ShopMenuModel.Initialize();
            ShopShieldViewSetModel.Initialize();
            ShieldInfoSetModel.Initialize();
            ArmyCampSetModel.Initialize();
            EntityMenuSetModel.Initialize();
            EntityInfoViewSetModel.Initialize();
            ResearchService.Initialized = true;

            // Initialized before the loop, which adds records to it.
            StorageSetModel.Initialize();
            // Initialize any storages that not explicitly stored as StorageImmutableModels. 
            foreach (var entityInstanceKeyValuePair in EntitySetModel.EntityInstances)
            {
                EntityMutableModel entity = entityInstanceKeyValuePair.Value;
                // A storage-type entity without a storage record gets one StorageMutableModel per
                // currency its type holds, all with the entity's ID. For example, a type holding
                // two currencies yields two records.
                if (StorageSetModel.EntityTypes.Contains(entity.Type) && !StorageSetModel.ContainsEntityID(entity.ID))
                {
                    // The pooled list is taken and returned inside the same branch, once for each
                    // such entity.
                    var storageCurrencies = ListPool<CurrencyType>.Allocate();
                    StorageService.GetStorageCurrencies(entity.Type, storageCurrencies);
                    foreach (CurrencyType currency in storageCurrencies)
                    {
                        var model = new StorageMutableModel(entity.ID, currency);
                        StorageSetModel.Add(model);
                    }

                    ListPool<CurrencyType>.Free(ref storageCurrencies);
                }
            }
            // The storages made here are kept: a later discard (a cancelled purchase) drops only what came after.
            StorageSetModel.FlushBuffer();

            TimeConversionSetModel.Initialize();

            UpdateBoostedEntitiesSignal.Dispatch();

            var upgradingList = ListPool<Contract>.Allocate();
            // Entities with a running upgrade contract are marked Upgrading. Contracts whose
            // entity ID is absent from EntityInstances are skipped.
            ContractService.GetUpgradeContracts(upgradingList);
            foreach (var contract in upgradingList)
            {
                if (EntitySetModel.EntityInstances.ContainsKey(contract.EntityId))
                {
                    var entityMutableModel = EntitySetModel.EntityInstances[contract.EntityId];
                    entityMutableModel.EntityState = EntityStateType.Upgrading;
                }
            }

            ListPool<Contract>.Free(ref upgradingList);

            var buildingList = ListPool<Contract>.Allocate();
            // Building contracts are applied after upgrades, so an entity named by both ends up as
            // Building.
            ContractService.GetBuildingContracts(buildingList);
            foreach (var contract in buildingList)
            {
                if (EntitySetModel.EntityInstances.ContainsKey(contract.EntityId))
                {
                    var entityMutableModel = EntitySetModel.EntityInstances[contract.EntityId];
                    entityMutableModel.EntityState = EntityStateType.Building;
                }
            }

            ListPool<Contract>.Free(ref buildingList);

            // Placed after the storage records above are complete and before the currency division
            // below.
            StorageSetModel.CacheCombinedCurrencyCapacities(EntitySetModel.EntityInstances);

            // Initialize currency distribution.
            foreach (var currencyMutableModelKeyValuePair in CurrencySetModel.CurrencyInstances)
            {
                // One division dispatch for each currency in CurrencySetModel.
                DivideCurrencyBetweenStoragesSignal.Dispatch(currencyMutableModelKeyValuePair.Key);
            }

            var homeSiteContextView = ContextView.GetComponent<HomeSiteContextView>();
            // Other commands, such as the pointer-up handler, read CameraModel.Camera to convert
            // screen points to world points.
            CameraModel.Camera = homeSiteContextView.camera;

            ContractCheatHost.Initialize();

            // Once the home site is set and the context has been added, load the units
            LoadHomebaseUnitsSignal.Dispatch();
            // Unit count listeners run after the unit load has been dispatched.
            UnitCountUpdatedSignal.Dispatch();
            // Only the first training center found unlocks army entities. With none, nothing is
            // unlocked.
            EntityMutableModel trainingCenterModel = EntitySetModel.EntityInstances.Values.FirstOrDefault(x => x.Type == EntityType.TrainingCenter);
            if (trainingCenterModel != null)
            {
                UnlockArmyEntitiesSignal.Dispatch(trainingCenterModel.ID);
            }

            // Stop comes before start, as in the battle's start, so that no views of a battle's map are left.
            BuildingViewController.StopBuildingViews();
            BuildingViewController.StartBuildingViews();
            // The battle log and both site-started signals go out after the building views are
            // running.
            BattleLogLoadSignal.Dispatch();
            HomeSiteStartedSignal.Dispatch();
            SiteStartedSignal.Dispatch();
            VipController.UpdateVipDailyPoints();
            Missions.Reset();
            SpecialOffersService.ShowSpecialOfferSessionDelay();
            // Cleared after the first home-site start, so later starts see it as false.
            PlayerProfileModel.FirstLogin = false;
            // Total power is calculated last, after all entity states set above.
            PowerController.CalculateTotalPower();
        }
    }
}
