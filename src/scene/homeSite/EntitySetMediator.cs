/*
 * Connects the home-site entity view to game signals. When the home site starts, it builds the
 * views of all entities; after that, it keeps single views in step with selection, movement, added
 * and removed entities, and contract events. Contract launch, cancel and collection are switched
 * on contract type. Only building and upgrade cases change the view, plus downgrade on collection;
 * the other types are ignored. Most handlers go through the base-class helpers, which rebuild view
 * data from the models before calling HomeSiteEntitySetView.
 */
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.entity;
using System.Collections.Generic;
using UnityEngine;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.contracts.model;

namespace jalnemex.strategy.scene.homesite
{
    public class EntitySetMediator : BaseEntitySetMediator
    {
        [Inject]
        public HomeSiteEntitySetView View { get; set; }

        /// <summary>
        /// Exposes the injected home-site view to the base-class helpers.
        /// </summary>
        protected override EntitySetView EntitySetView
        {
            get { return View; }
        }

        [Inject]
        public MapModel MapModel { get; set; }
        [Inject]
        public EntityService EntityService { get; set; }
        [Inject]
        public HomeSiteStartedSignal HomeSiteStartedSignal { get; set; }
        [Inject]
        public EntityDeselectedSignal EntityDeselectedSignal { get; set; }
        [Inject]
        public EntitiesDeselectedSignal EntitiesDeselectedSignal { get; set; }
        [Inject]
        public EntitySelectedSignal EntitySelectedSignal { get; set; }
		[Inject]
		public EntityViewRepositionedSignal EntityViewRepositionedSignal { get; set; }
		[Inject]
		public EntityViewsRepositionedSignal EntityViewsRepositionedSignal { get; set; }
        [Inject]
        public EntityViewAddedSignal EntityViewAddedSignal { get; set; }
        [Inject]
        public EntityViewRemovedSignal EntityViewRemovedSignal { get; set; }
        [Inject]
        public EntityViewEnteredStateSignal EntityViewEnteredStateSignal { get; set; }
        [Inject]
        public EntitySetViewInitializedSignal EntitySetViewInitializedSignal { get; set; }
        [Inject]
        public EntitySetViewEntityAddedSignal EntitySetViewEntityAddedSignal { get; set; }
        [Inject]
        public EntitySetViewEntityUpgradedSignal EntitySetViewEntityUpgradedSignal { get; set; }

        [Inject]
        public ContractLaunchSignal ContractLaunchSignal { get; set; }

        [Inject]
        public ContractCanceledSignal ContractCanceledSignal { get; set; }

        [Inject]
        public ContractCollectedSignal ContractCollectedSignal { get; set; }
        [Inject]
        public SortingOrderService SortingOrderService{ get; set; }
        [Inject]
        public RefreshEntityMenuSignal RefreshEntityMenuSignal { get; set; }

        [Inject]
        public MapService MapService { get; set; }

        /// <summary>
        /// Listeners stay attached while the mediator is registered; OnRemove detaches them.
        /// </summary>
        public override void OnRegister()
        {
            HomeSiteStartedSignal.AddListener(HandleHomeSiteStartedSignal);
            EntitySelectedSignal.AddListener(HandleEntitySelectedSignal);
            EntityDeselectedSignal.AddListener(HandleEntityDeselectedSignal);
            EntitiesDeselectedSignal.AddListener(HandleEntitiesDeselectedSignal);
			EntityViewRepositionedSignal.AddListener (HandleEntityViewRepositionedSignal);
			EntityViewsRepositionedSignal.AddListener (HandleEntityViewsRepositionedSignal);
            EntityViewAddedSignal.AddListener(HandleEntityAddedSignal);
            EntityViewRemovedSignal.AddListener(HandleEntityRemovedSignal);
            EntityViewEnteredStateSignal.AddListener(HandleEntityViewEnteredStateSignal);
            EntityViewRemovedSignal.AddListener(HandleEntityRemovedSignal);
            RefreshEntityMenuSignal.AddListener(HandleRefreshEntityMenuSignal);

            ContractLaunchSignal.AddListener(OnContractLaunched);
            ContractCanceledSignal.AddListener(OnContractCancelled);
            ContractCollectedSignal.AddListener(OnContractCollected);
        }

        /// <summary>
        /// A collected building contract rebuilds that entity's view from scratch. Collected
        /// upgrades and downgrades both take the upgrade path, which clears the work fence and
        /// reapplies the model's current level.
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
                default:
                    break;
            }
        }

        /// <summary>
        /// Only a cancelled upgrade changes the view, by removing its work fence. Downgrade has no
        /// case here and falls to default.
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
                default:
                    break;
            }
        }

        /// <summary>
        /// A started building contract switches the entity to its construction state; a started
        /// upgrade adds a work fence.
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
                default:
                    break;
            }
        }

		public override void OnRemove()
		{
			HomeSiteStartedSignal.RemoveListener(HandleHomeSiteStartedSignal);
			EntitySelectedSignal.RemoveListener(HandleEntitySelectedSignal);
			EntityDeselectedSignal.RemoveListener(HandleEntityDeselectedSignal);
			EntitiesDeselectedSignal.RemoveListener(HandleEntitiesDeselectedSignal);
			EntityViewRepositionedSignal.RemoveListener(HandleEntityViewRepositionedSignal);
			EntityViewsRepositionedSignal.RemoveListener(HandleEntityViewsRepositionedSignal);
			EntityViewAddedSignal.RemoveListener(HandleEntityAddedSignal);
            EntityViewRemovedSignal.RemoveListener(HandleEntityRemovedSignal);
			EntityViewEnteredStateSignal.RemoveListener(HandleEntityViewEnteredStateSignal);
			RefreshEntityMenuSignal.RemoveListener(HandleRefreshEntityMenuSignal);
            ContractLaunchSignal.RemoveListener(OnContractLaunched);
            ContractCanceledSignal.RemoveListener(OnContractCancelled);
            ContractCollectedSignal.RemoveListener(OnContractCollected);
		}

        /// <summary>
        /// Order matters here. The view is cleared and given its services before SetViewDatas fills
        /// it, and EntitySetViewInitializedSignal goes out only after the batch has been handed to
        /// the view.
        /// </summary>
        private void HandleHomeSiteStartedSignal()
        {
            View.Clear();
            View.SetServices(SortingOrderService, MapService);
            SetViewDatas();
            EntitySetViewInitializedSignal.Dispatch();
        }

        /// <summary>
        /// Subscribed to EntityViewEnteredStateSignal but takes no action.
        /// </summary>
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
        /// Removes the work fence, then rebuilds the view through Upgrade with the model's current
        /// level. Only then does it announce the upgrade to other listeners.
        /// </summary>
        private void HandleEntityUpgradedSignal(int entityID)
        {
            SetWorkFence(entityID, false);
			Upgrade (entityID);
            EntitySetViewEntityUpgradedSignal.Dispatch(entityID);
        }

        private void HandleEntityUpgradeCanceledSignal(int entityID)
        {
            SetWorkFence(entityID, false);
        }

        /// <summary>
        /// The old view is removed first, then a fresh view is built from the entity's current
        /// model state.
        /// </summary>
        private void HandleEntityConstructedSignal(int entityID)
        {
            View.RemoveEntity(entityID);
            SetViewData(entityID);
        }

		/// <summary>
		/// Listeners of EntitySetViewEntityAddedSignal are notified only after SetViewData has run
		/// for the entity.
		/// </summary>
		private void HandleEntityAddedSignal(int entityID)
		{
			SetViewData(entityID);
			EntitySetViewEntityAddedSignal.Dispatch(entityID);
		}

		private void HandleEntityRemovedSignal(int entityID)
		{
			// Only the view is removed; no model is touched here.
			View.RemoveEntity(entityID);
		}

		private void HandleEntitySelectedSignal(int entityID)
        {
            View.SelectEntity(entityID);
        }

        /// <summary>
        /// Reapplies selection or deselection depending on whether this entity is the one
        /// EntityService reports as selected.
        /// </summary>
        private void HandleRefreshEntityMenuSignal(int entityID)
        {
			if (entityID == EntityService.GetSelectedEntityID())
            {
				View.SelectEntity(entityID);
            }
            else
            {
                View.DeselectEntity(entityID);
            }
        }

        private void HandleEntitiesDeselectedSignal(List<int> entityIDs)
        {
            for (int i = 0; i < entityIDs.Count; i++)
            {
                HandleEntityDeselectedSignal(entityIDs[i]);
            }
        }

        /// <summary>
        /// Repositions the view from the model's stored coordinates, passing false to
        /// RepositionEntity, before deselecting it.
        /// </summary>
        private void HandleEntityDeselectedSignal(int entityID)
        {
            UpdatePositon(entityID);
            View.DeselectEntity(entityID);
        }

		/// <summary>
		/// isPlaceable is not used; the view moves to the given position with RepositionEntity's
		/// flag set to true.
		/// </summary>
		private void HandleEntityViewRepositionedSignal(int entityID, Vector2 position, bool isPlaceable)
		{
			UpdatePositon(entityID, position);
		}

		/// <summary>
		/// The two lists are paired by index, so coordinates must be at least as long as entityIDs.
		/// </summary>
		private void HandleEntityViewsRepositionedSignal(List<int> entityIDs, List<Vector2> coordinates, bool isPlaceable)
		{
			for (int i = 0; i < entityIDs.Count; i++)
			{
				UpdatePositon(entityIDs[i], coordinates[i]);
			}
		}

	}

}
