/*
 * Connects the default-layout entity set view to entity and contract signals. On start it gives
 * the view its sorting and map services, builds every entity view through the base class, and then
 * announces that the set is initialized. Contract launches, cancellations and collections are
 * turned into work fences, construction state and level refreshes on the view through base-class
 * helpers. Add, remove, select, deselect and reposition signals are passed straight to the view,
 * and additions also dispatch EntitySetViewEntityAddedSignal.
 */
using System.Collections.Generic;
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.armyCamp;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.entity.defence;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.entity.trainingCenter;
using jalnemex.strategy.scene.editDefaultLayout.view;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using UnityEngine;

namespace jalnemex.strategy.scene.editDefaultLayout
{
    public class EditDefaultLayoutEntitySetViewMediator : BaseEntitySetMediator
    {
        [Inject] public EditDefaultLayoutEntitySetView View { get; set; }
        /// <summary>
        /// Exposes the injected view to BaseEntitySetMediator, whose SetViewDatas, SetViewData,
        /// Upgrade, SetWorkFence, SetConstruction and UpdatePositon helpers act on it.
        /// </summary>
        protected override EntitySetView EntitySetView => View;
        [Inject] public MapService MapService { get; set; }
        [Inject] public SortingOrderService SortingOrderService { get; set; }

        [Inject] public EditDefaultLayoutStartedSignal EditDefaultLayoutStartedSignal { get; set; }
        [Inject] public EntityDeselectedSignal EntityDeselectedSignal { get; set; }
        [Inject] public EntitySelectedSignal EntitySelectedSignal { get; set; }
        [Inject] public EntityViewRepositionedSignal EntityRepositionedSignal { get; set; }
        [Inject] public EntityViewAddedSignal EntityViewAddedSignal { get; set; }
        [Inject] public EntityViewRemovedSignal EntityViewRemovedSignal { get; set; }
        [Inject] public EntityViewEnteredStateSignal EntityViewEnteredStateSignal { get; set; }
        [Inject] public EntitySetViewInitializedSignal EntitySetViewInitializedSignal { get; set; }
        [Inject] public EntitySetViewEntityAddedSignal EntitySetViewEntityAddedSignal { get; set; }
        [Inject] public EntitySetViewEntityUpgradedSignal EntitySetViewEntityUpgradedSignal { get; set; }

        [Inject] public ContractLaunchSignal ContractLaunchSignal { get; set; }
        [Inject] public ContractCanceledSignal ContractCanceledSignal { get; set; }
        [Inject] public ContractCollectedSignal ContractCollectedSignal { get; set; }

        public override void OnRegister()
        {
            EditDefaultLayoutStartedSignal.AddListener(HandleHomeSiteStartedSignal);
            EntitySelectedSignal.AddListener(HandleEntitySelectedSignal);
            EntityDeselectedSignal.AddListener(HandleEntityDeselectedSignal);
            EntityViewAddedSignal.AddListener(HandleEntityAddedSignal);
            EntityViewRemovedSignal.AddListener(HandleEntityRemovedSignal);
            EntityViewEnteredStateSignal.AddListener(HandleEntityViewEnteredStateSignal);
            EntityRepositionedSignal.AddListener(HandleEntityViewRepositionedSignal);
            EntityViewRemovedSignal.AddListener(HandleEntityRemovedSignal);

            ContractLaunchSignal.AddListener(OnContractLaunched);
            ContractCanceledSignal.AddListener(OnContractCancelled);
            ContractCollectedSignal.AddListener(OnContractCollected);
        }

        /// <summary>
        /// A collected building contract refreshes the view through Upgrade. Upgrade and downgrade
        /// contracts both drop the fence, refresh, and dispatch the upgraded signal. All other
        /// contract types change nothing here.
        /// </summary>
        private void OnContractCollected(Contract contract)
        {
            switch (contract.Type)
            {
                case ContractType.None:
                    break;
                case ContractType.Building:
                    HandleEntityConstructedSignal(contract.EntityId);
                    break;
                case ContractType.Upgrade:
                    HandleEntityUpgradedSignal(contract.EntityId);
                    break;
                case ContractType.Downgrade:
                    HandleEntityUpgradedSignal(contract.EntityId);
                    break;
                case ContractType.ObstacleRemoval:
                    break;
                case ContractType.TroopTraining:
                    break;
                case ContractType.Research:
                    break;
            }
        }

        /// <summary>
        /// Only an upgrade cancellation is handled, by removing the work fence. A cancelled
        /// building contract leaves the view as it is.
        /// </summary>
        private void OnContractCancelled(Contract contract)
        {
            switch (contract.Type)
            {
                case ContractType.None:
                    break;
                case ContractType.Building:
                    break;
                case ContractType.Upgrade:
                    HandleEntityUpgradeCanceledSignal(contract.EntityId);
                    break;
                case ContractType.ObstacleRemoval:
                    break;
                case ContractType.TroopTraining:
                    break;
                case ContractType.Research:
                    break;
            }
        }

        /// <summary>
        /// A building launch switches the view into its construction state, and an upgrade launch
        /// raises the work fence.
        /// </summary>
        private void OnContractLaunched(Contract contract)
        {
            switch (contract.Type)
            {
                case ContractType.None:
                    break;
                case ContractType.Building:
                    HandleEntityBeganConstructingSignal(contract.EntityId);
                    break;
                case ContractType.Upgrade:
                    HandleEntityBeganUpgradeSignal(contract.EntityId);
                    break;
                case ContractType.ObstacleRemoval:
                    break;
                case ContractType.TroopTraining:
                    break;
                case ContractType.Research:
                    break;
            }
        }

        public override void OnRemove()
        {
            EditDefaultLayoutStartedSignal.RemoveListener(HandleHomeSiteStartedSignal);
            EntitySelectedSignal.RemoveListener(HandleEntitySelectedSignal);
            EntityDeselectedSignal.RemoveListener(HandleEntityDeselectedSignal);
            EntityRepositionedSignal.RemoveListener(HandleEntityViewRepositionedSignal);
            EntityViewAddedSignal.RemoveListener(HandleEntityAddedSignal);
            EntityViewRemovedSignal.RemoveListener(HandleEntityRemovedSignal);
            EntityViewEnteredStateSignal.RemoveListener(HandleEntityViewEnteredStateSignal);

            ContractLaunchSignal.RemoveListener(OnContractLaunched);
            ContractCanceledSignal.RemoveListener(OnContractCancelled);
            ContractCollectedSignal.RemoveListener(OnContractCollected);
        }

        private void HandleHomeSiteStartedSignal()
        {
            // Services are handed over before SetViewDatas builds the views, and the initialized
            // signal goes out only after every view is built.
            View.SetServices(SortingOrderService, MapService);
            SetViewDatas();

            EntitySetViewInitializedSignal.Dispatch();
        }

        private void HandleEntityViewEnteredStateSignal(int entityID, EntityViewStateType entityViewStateType)
        {
        }

        private void HandleEntityBeganUpgradeSignal(int entityID)
        {
            SetWorkFence(entityID, true);
        }

        private void HandleEntityBeganConstructingSignal(int entityID)
        {
            SetConstruction(entityID);
        }

        /// <summary>
        /// The fence is removed and the view refreshed before the upgraded signal is dispatched, so
        /// listeners see the view at its new level.
        /// </summary>
        private void HandleEntityUpgradedSignal(int entityID)
        {
            SetWorkFence(entityID, false);
            Upgrade(entityID);
            EntitySetViewEntityUpgradedSignal.Dispatch(entityID);
        }

        private void HandleEntityUpgradeCanceledSignal(int entityID)
        {
            SetWorkFence(entityID, false);
        }

        /// <summary>
        /// A finished construction only needs a refresh through Upgrade, because launching it set
        /// construction state rather than a fence.
        /// </summary>
        private void HandleEntityConstructedSignal(int entityID)
        {
            Upgrade(entityID);
        }

        private void HandleEntityAddedSignal(int entityID)
        {
            // The view is created before the added signal is dispatched, so listeners can find it.
            SetViewData(entityID);
            EntitySetViewEntityAddedSignal.Dispatch(entityID);
        }

        private void HandleEntityRemovedSignal(int entityID)
        {
            View.RemoveEntity(entityID);
        }

        private void HandleEntitySelectedSignal(int entityID)
        {
            View.SelectEntity(entityID);
        }

        /// <summary>
        /// Deselects each ID in list order through the single-entity handler.
        /// </summary>
        private void HandleEntitiesDeselectedSignal(List<int> entityIDs)
        {
            for (var i = 0; i < entityIDs.Count; i++)
            {
                HandleEntityDeselectedSignal(entityIDs[i]);
            }
        }

        private void HandleEntityDeselectedSignal(int entityID)
        {
            // The position is refreshed through the one-argument UpdatePositon before the view
            // drops the selection.
            UpdatePositon(entityID);
            View.DeselectEntity(entityID);
        }

        /// <summary>
        /// The isPlaceable flag is ignored; only the position is applied.
        /// </summary>
        private void HandleEntityViewRepositionedSignal(int entityID, Vector2 position, bool isPlaceable)
        {
            UpdatePositon(entityID, position);
        }

        /// <summary>
        /// IDs and coordinates are matched by index, so coordinates needs at least as many entries
        /// as entityIDs, or indexing throws.
        /// </summary>
        private void HandleEntityViewsRepositionedSignal(List<int> entityIDs, List<Vector2> coordinates, bool isPlaceable)
        {
            for (var i = 0; i < entityIDs.Count; i++)
            {
                UpdatePositon(entityIDs[i], coordinates[i]);
            }
        }
    }
}
