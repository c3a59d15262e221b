/*
 * Keeps one info dialog per home-site entity in step with selection, state changes, contract
 * updates and view moves. Each signal handler checks that the entity still exists and then calls
 * UpdateEntityInfoDialog. That method works out visibility and idle state, looks up the entity
 * type's description and pushes size, prefab path, name and level into EntityInfoDialogSetView.
 * Reposition signals skip that refresh and only move the dialog. The view gets its map and sorting
 * services only when the home site starts.
 */
using System.Collections.Generic;
using jalnemex.core.pools;
using jalnemex.core.persistance;
using strange.extensions.mediation.impl;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.controller;
using System;
using jalnemex.strategy.entity.dialog;
using jalnemex.strategy.entity.health;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.localization;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.scene.userInterface;
using UnityEngine;
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.contracts.model;
using jalnemex.core.extensions;

namespace jalnemex.strategy.scene.homesite
{
	public class EntityInfoDialogSetMediator : Mediator
	{

		[Inject]
		public EntityInfoDialogSetView View { get; set; }
		
		[Inject]
		public MapService MapService { get; set; }

		[Inject]
		public SortingOrderService SortingOrderService { get; set; }

		[Inject]
		public EntitySetModel EntitySetModel { get; set; }

		[Inject]
		public EntityService EntityService { get; set; }

		[Inject]
		public PurchaseModel PurchaseModel { get; set; }

		[Inject]
		public HomeSiteStartedSignal HomeSiteStartedSignal { get; set; }

		[Inject]
		public EntitySelectedSignal EntitySelectedSignal { get; set; }

		[Inject]
		public EntityDeselectedSignal EntityDeselectedSignal { get; set; }

		[Inject]
		public EntitiesDeselectedSignal EntitiesDeselectedSignal { get; set; }

		[Inject]
		public EntityViewRepositionedSignal EntityViewRepositionedSignal { get; set; }

		[Inject]
		public EntityViewsRepositionedSignal EntityViewsRepositionedSignal { get; set; }

		[Inject]
		public EntityEnteredStateSignal EntityEnteredStateSignal { get; set; }

		[Inject]
		public LocalizationModel LocalizationModel { get; set; }

		[Inject]
		public EntityInfoViewSetModel EntityInfoSetModel { get; set; }

		[Inject]
		public RefreshEntityMenuSignal RefreshEntityMenuSignal { get; set; }

		[Inject]
		public ResearchService ResearchService { get; set; }

		[Inject]
		public ContractUpdatedSignal ContractUpdatedSignal { get; set; }

		[Inject]
		public ContractService ContractService { get; set; }

		[Inject]
		public GameConfigs GameConfigs { get; set; }

		/// <summary>
		/// Every listener added here has a matching removal in OnRemove, so handlers stop firing
		/// once the mediator is removed.
		/// </summary>
		public override void OnRegister()
		{
			HomeSiteStartedSignal.AddListener(HandleHomeSiteStartedSignal);
			EntitySelectedSignal.AddListener(HandleEntitySelectedSignal);
			EntityDeselectedSignal.AddListener(HandleEntityDeselectedSignal);
			EntitiesDeselectedSignal.AddListener(HandleEntitiesDeselectedSignal);
			EntityViewRepositionedSignal.AddListener(HandleEntityViewRepositionedSignal);
			EntityViewsRepositionedSignal.AddListener(HandleEntityViewsRepositionedSignal);
			EntityEnteredStateSignal.AddListener(HandleEntityEnteredStateSignal);
			ContractUpdatedSignal.AddListener(OnContractStateChanged);
			RefreshEntityMenuSignal.AddListener(HandleRefreshEntityMenuSignal);
		}

		/// <summary>
		/// Whether an entity is idle depends on its unfinished contracts, so a contract change
		/// refreshes that entity's dialog and keeps its current selection as the visibility.
		/// </summary>
		void OnContractStateChanged(Contract contract)
		{
			int id = contract.EntityId;
			if(EntitySetModel.EntityInstances.ContainsKey(id))
			{
				UpdateEntityInfoDialog(id, EntityService.IsSelected(id));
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
			EntityEnteredStateSignal.RemoveListener(HandleEntityEnteredStateSignal);
			ContractUpdatedSignal.RemoveListener(OnContractStateChanged);
			RefreshEntityMenuSignal.RemoveListener(HandleRefreshEntityMenuSignal);
		}

		void HandleHomeSiteStartedSignal()
		{
			View.SetServices(MapService, SortingOrderService);
		}

		void HandleEntitySelectedSignal(int entityID)
		{
			// Selections that arrive while PurchaseModel.Purchasing is set open no dialog.
			if(EntitySetModel.EntityInstances.ContainsKey(entityID) && !PurchaseModel.Purchasing)
			{
				UpdateEntityInfoDialog(entityID, true);
			}
		}

		/// <summary>
		/// Hides the dialog of each listed entity that still has an instance and skips IDs without
		/// one.
		/// </summary>
		void HandleEntitiesDeselectedSignal(List<int> entityIDs)
		{
			for(int i = 0; i < entityIDs.Count; i++)
			{
				if(EntityService.HasInstance(entityIDs[i]))
				{
					UpdateEntityInfoDialog(entityIDs[i], false);
				}
			}
		}

		void HandleEntityDeselectedSignal(int entityID)
		{
			if(EntitySetModel.EntityInstances.ContainsKey(entityID))
			{
				UpdateEntityInfoDialog(entityID, false);
			}
		}

		void HandleRefreshEntityMenuSignal(int entityID)
		{
			if(EntityService.HasInstance(entityID))
			{
				// The dialog is shown only if this entity is the one EntityService reports as
				// selected: refreshing entity 7 while entity 3 is selected updates its content but
				// hides it.
				UpdateEntityInfoDialog(entityID, entityID == EntityService.GetSelectedEntityID());
			}
		}

		void HandleEntityEnteredStateSignal(int entityID, EntityStateType state)
		{
			// The new state value is not read; the dialog is rebuilt from the models, and its
			// visibility stays tied to selection.
			if(EntitySetModel.EntityInstances.ContainsKey(entityID))
			{
				UpdateEntityInfoDialog(entityID, EntityService.IsSelected(entityID));
			}
		}

		void HandleEntityViewsRepositionedSignal(List<int> entityIDs, List<Vector2> coordinates, bool isPlaceable)
		{
			// entityIDs and coordinates are parallel lists: the i-th ID moves to the i-th
			// coordinate, so coordinates must hold at least as many items as entityIDs.
			for(int i = 0; i < entityIDs.Count; i++)
			{
				HandleEntityViewRepositionedSignal(entityIDs[i], coordinates[i], isPlaceable);
			}
		}

		void HandleEntityViewRepositionedSignal(int entityID, Vector2 position, bool isPlaceable)
		{
			var entityModel = EntitySetModel.GetEntityModelByID(entityID);
			if(entityModel != null)
			{
				// Only the dialog is moved, here with the sorting-order offset on, while the
				// refresh path repositions without it; an ID with no entity model is ignored.
				View.RepositionInfoDialog(entityID, EntityService.GetEntityViewSize(entityModel.Type), position, IsEntityIdleState(entityModel), true);
			}
		}
		
		/// <summary>
		/// Makes three view calls: placement and visibility first, then name and level text, then
		/// level-text visibility. The last two act only once the view holds a dialog for this
		/// entity.
		/// </summary>
		private void UpdateEntityInfoDialog(int entityID, bool isDialogVisible)
		{
			var entityModel = EntitySetModel.GetEntityModelByID(entityID);

			if(entityModel == null)
				return;

			var entityType = entityModel.Type;
			var dialogType = DialogType.EntityInfo;
			// Entity types with no entry in EntityInfoViewDescriptions get no info dialog, and
			// nothing is created or hidden for them.
			if(!EntityInfoSetModel.EntityInfoViewDescriptions.ContainsKey(entityModel.Type))
				return;
			EntityInfoViewImmutableModel entityInfoViewDescription = EntityInfoSetModel.EntityInfoViewDescriptions[entityModel.Type];


			View.UpdateEntityInfoDialogView(EntitySetModel.EntityInstances[entityID],
				EntityService.GetEntityViewSize(entityType), isDialogVisible, IsEntityIdleState(entityModel), dialogType, GameConfigs.Get<DialogConfigEntry>(dialogType).Path);
			
			// The level is shown one higher than the stored value: a model at Level 0 is displayed
			// as level 1, and its name is looked up for level 1.
			View.SetUpEntityInfoView(entityID, entityInfoViewDescription.GetName(entityModel.Level+1), LocalizationModel.GetLocalizedValue(LocalizationTermType.Level),entityModel.Level+1);
			// The level text is hidden for entity types listed in EntityInfoSetModel.EntityTypes
			// and shown for all other types.
			View.SetLevelTextVisibilty(entityID, !EntityInfoSetModel.EntityTypes.Contains(entityModel.Type));
		}

		/// <summary>
		/// An entity counts as idle when ContractService reports no unfinished contract for its ID.
		/// </summary>
		private bool IsEntityIdleState(EntityMutableModel entityModel)
		{
			return !ContractService.AnyNonFinishedContracts(entityModel.ID);
		}
	}
}
