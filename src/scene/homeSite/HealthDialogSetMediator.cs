/*
 * Puts health dialogs on the site's idle entities once the site starts and keeps them in line with
 * moved or deselected buildings. On SiteStartedSignal it hands the view its services, then walks
 * EntityHealthSetModel and sends one pooled HealthDialogViewData per idle entity to the view.
 * Later move and deselect signals only reposition dialogs.
 */
using System.Collections.Generic;
using jalnemex.core.pools;
using jalnemex.core.persistance;
using strange.extensions.mediation.impl;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.dialog;
using jalnemex.strategy.entity.health;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.ai;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
	public class HealthDialogSetMediator : Mediator
	{

		[Inject]
		public HealthDialogSetView View { get; set; }

		[Inject]
		public MapService MapService { get; set; }

		[Inject]
		public SortingOrderService SortingOrderService { get; set; }

		[Inject]
		public EntityHealthSetModel EntityHealthSetModel { get; set; }

		[Inject]
		public EntityService EntityService { get; set; }

		[Inject]
		public EntityHealthService EntityHealthService { get; set; }

		[Inject]
		public SiteStartedSignal SiteStartedSignal { get; set; }

		[Inject]
		public EntityViewRepositionedSignal EntityViewRepositionedSignal { get; set; }

		[Inject]
		public EntityDeselectedSignal EntityDeselectedSignal { get; set; }

		[Inject]
		public IResourceProvider ResourceProvider { get; set; }

		[Inject]
		public GameEntityService GameEntityService { get; set; }

		[Inject]
		public GameConfigs GameConfigs { get; set; }

		public override void OnRegister()
		{
			SiteStartedSignal.AddListener(HandleSiteStartedSignal);
			EntityViewRepositionedSignal.AddListener(HandleEntityRepositionedSignal);
			EntityDeselectedSignal.AddListener(HandleEntityDeselectedSignal);
		}

		public override void OnRemove()
		{
			SiteStartedSignal.RemoveListener(HandleSiteStartedSignal);
			EntityViewRepositionedSignal.RemoveListener(HandleEntityRepositionedSignal);
			EntityDeselectedSignal.RemoveListener(HandleEntityDeselectedSignal);
		}

		void HandleSiteStartedSignal()
		{
			View.SetServices(MapService, SortingOrderService, ResourceProvider);
			SetViewData();
		}

		private void SetViewData()
		{
			foreach(KeyValuePair<GameEntity, EntityHealthMutableModel> pair in EntityHealthSetModel.Instances)
			{
				GameEntity entity = pair.Key;
				int entityID = entity.ID;

				// Entities in any state other than Idle get no health dialog at start.
				if(EntityService.GetState(entityID) != EntityStateType.Idle)
				{
					continue;
				}

				// The data object comes from a shared pool and is freed right after
				// SetHealthDialogValues, so the view must not keep it after that call.
				HealthDialogViewData viewData = SharedPools.Default<HealthDialogViewData>().Allocate();
				viewData.PrefabPath = GameConfigs.Get<DialogConfigEntry>(DialogType.Health).Path;
				viewData.Entity = pair.Key;
				// Only buildings use EntityService's view size; every other GameEntityType gets
				// Size 1.
				viewData.Size = entity.Type == GameEntityType.Building ? EntityService.GetViewSize(entityID) : 1;
				// The entity's grid coordinate is converted into a Vector2 position.
				viewData.Position = Coordinate.ToVector2(GameEntityService.GetCoordinatePosition(entity));
				viewData.MaxHitpoints = EntityHealthService.GetMaxHitpoints(entity);
				viewData.Hitpoints = EntityHealthService.GetHitpoints(entity);
				View.SetHealthDialogValues(viewData);
					
				SharedPools.Default<HealthDialogViewData>().Free(ref viewData);
			}
		}

		void HandleEntityDeselectedSignal(int entityID)
		{
			// After deselection the dialog goes back to the coordinates EntityService holds for
			// the entity's view, with the ID wrapped as a building entity.
			if(EntityService.HasInstance(entityID))
			{
				View.RepositionDialog(GameEntity.Building(entityID), EntityService.GetViewCoordinates(entityID));
			}
		}

		void HandleEntityRepositionedSignal(int entityID, Vector2 position, bool isPlaceable)
		{
			// The ID is always wrapped as a building, and the placeability flag is not used.
			View.RepositionDialog(GameEntity.Building(entityID), position);
		}

		void HandleEntityHealthChanged(int entityID)
		{
		} 
	}
}
