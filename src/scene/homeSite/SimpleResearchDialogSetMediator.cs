/*
 * Drives the do-research prompts over every army laboratory. SetViewData builds a full set of
 * BaseDialogViewData and passes it to View.Initialize. It runs on home-site start, on deselection,
 * and when a research upgrade starts or completes. Selecting an entity hides its dialog;
 * deselecting shows it again and then rebuilds. A laboratory's prompt is visible when it has no
 * research contract, or when visibility is forced after an upgrade completes.
 */
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.dialog;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.services;
using System.Collections.Generic;
using System.Linq;
using jalnemex.core.persistance;
using jalnemex.core.pools;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
    public class SimpleResearchDialogSetMediator : Mediator
    {
        [Inject]
        public SimpleResearchDialogSetView View { get; set; }

        [Inject]
        public MapService MapService { get; set; }

        [Inject]
        public SortingOrderService SortingOrderService { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public HomeSiteStartedSignal HomeSiteStartedSignal { get; set; }

        [Inject]
        public EntitySelectedSignal EntitySelectedSignal { get; set; }

        [Inject]
        public EntityDeselectedSignal EntityDeselectedSignal { get; set; }

        [Inject]
        public EntityViewRepositionedSignal EntityViewRepositionedSignal { get; set; }

        [Inject]
        public ContractService ContractService { get; set; }

        [Inject]
        public ResearchTypeUpgradeStartedSignal ResearchTypeUpgradeStartedSignal { get; set; }

        [Inject]
        public ResearchTypeUpgradedSignal ResearchTypeUpgradedSignal { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public GameConfigs GameConfigs { get; set; }

        public override void OnRegister()
        {
            HomeSiteStartedSignal.AddListener(HandleHomeSiteStartedSignal);
            EntitySelectedSignal.AddListener(HandleEntitySelectedSignal);
            EntityDeselectedSignal.AddListener(HandleEntityDeselectedSignal);
            EntityViewRepositionedSignal.AddListener(HandleEntityRepositionedSignal);

            ResearchTypeUpgradeStartedSignal.AddListener(HandleResearchTypeUpgradeStarted);
            ResearchTypeUpgradedSignal.AddListener(HandleResearchTypeUpgraded);
        }

        private void HandleResearchTypeUpgradeStarted(ResearchType type, int targetID)
        {
            SetViewData();
        }

        private void HandleResearchTypeUpgraded(ResearchType type, int targetID)
        {
            // Passing true makes every laboratory's prompt visible, even one that still has a
            // research contract.
            SetViewData(true);
        }

        public override void OnRemove()
        {
            HomeSiteStartedSignal.RemoveListener(HandleHomeSiteStartedSignal);
            EntitySelectedSignal.RemoveListener(HandleEntitySelectedSignal);
            EntityDeselectedSignal.RemoveListener(HandleEntityDeselectedSignal);
            EntityViewRepositionedSignal.RemoveListener(HandleEntityRepositionedSignal);

            ResearchTypeUpgradeStartedSignal.RemoveListener(HandleResearchTypeUpgradeStarted);
            ResearchTypeUpgradedSignal.RemoveListener(HandleResearchTypeUpgraded);
        }

        private void HandleHomeSiteStartedSignal()
        {
            View.SetServices(MapService, SortingOrderService);
            SetViewData();
        }

        private void HandleEntitySelectedSignal(int entityID)
        {
            // Hides the dialog for whatever entity is selected; the ID is passed through without a
            // type check.
            View.SetDialogState(entityID, false);
        }

        private void HandleEntityDeselectedSignal(int entityID)
        {
            View.SetDialogState(entityID, true);
            SetViewData();
        }

        private void HandleEntityRepositionedSignal(int entityID, Vector2 position, bool isPlaceable)
        {
            // Indexed directly, so a missing ID throws; the null check covers only a null value
            // stored under the ID.
            var entity = EntitySetModel.EntityInstances[entityID];

            if (entity != null)
            {
                var type = entity.Type;
                // Unlike the other dialog mediators, this one passes the signal's isPlaceable
                // through unchanged.
                View.RepositionDialog(entityID, EntityService.GetEntityViewSize(type), position, isPlaceable);
            }
        }

        public void SetViewData(bool dialogVisible = false)
        {
            var armyLabEntities = ListPool<EntityMutableModel>.Allocate();
            var viewDatas = ListPool<BaseDialogViewData>.Allocate();

            // Laboratories are picked by filtering every entity instance on type.
            armyLabEntities.AddRange(EntitySetModel.EntityInstances.Values.Where(x => x.Type == EntityType.ArmyLaboratory));

            // One contracts list is shared by all loop iterations and freed after the loop.
            var contracts = ListPool<Contract>.Allocate();

            for (var i = 0; i < armyLabEntities.Count; i++)
            {
                var armyLabEntity = armyLabEntities[i];

                var hasContractForEntity = ContractService.GetContractsForEntity(armyLabEntity.ID, contracts) &&
                                                          contracts.Count > 0 &&
                                                          contracts[0].Type == ContractType.Research;

                // The same dialog type, and so the same config path, is used for every laboratory.
                var dialogType = DialogType.DoResearch;
                var viewData = SharedPools.Default<BaseDialogViewData>().Allocate();
                viewData.EntityId = armyLabEntity.ID;
                viewData.DialogType = dialogType;
                viewData.EntitySize = EntityService.GetEntityViewSize(armyLabEntity.Type);
                viewData.DialogPrefabPath = GameConfigs.Get<DialogConfigEntry>(dialogType).Path;
                // No contract: visible. Contract with dialogVisible false: hidden. Contract with
                // dialogVisible true: visible.
                viewData.IsDialogVisible = !hasContractForEntity || dialogVisible;

                if (EntitySetModel.EntityInstances.ContainsKey(armyLabEntity.ID))
                {
                    viewData.EntityViewCoordinates = EntitySetModel.EntityInstances[armyLabEntity.ID].Coordinates;
                }

                viewDatas.Add(viewData);
            }

            // Right after this call the view data objects go back to the shared pool and may be
            // reused, so Initialize must not keep references to them.
            View.Initialize(viewDatas);

            // Each item is returned to the pool before the list that held it.
            for (var i = 0; i < viewDatas.Count; i++)
            {
                var viewData = viewDatas[i];
                SharedPools.Default<BaseDialogViewData>().Free(ref viewData);
            }

            ListPool<Contract>.Free(ref contracts);
            ListPool<BaseDialogViewData>.Free(ref viewDatas);
            ListPool<EntityMutableModel>.Free(ref armyLabEntities);
        }
    }
}
