/*
 * Turns entity model state into EntitySetView.ViewData records and hands them to the EntitySetView
 * a subclass supplies. GetViewData is the one place that gathers an entity's prefab, size,
 * coordinates, construction prefabs, visibility and state flags. Each view operation here follows
 * the same pattern. It borrows a pooled buffer, fills it through GetViewData, and calls the
 * matching view method only if that succeeds. It then returns the buffer to the pool. Subclasses
 * provide the view and can hide entities by overriding IsEntityVisible.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using jalnemex.core.repositories;
using jalnemex.core.pools;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.map;
using jalnemex.core.collections;
using jalnemex.strategy.entity.storage;
using UnityEngine;
using jalnemex.core.extensions;
using jalnemex.strategy.entity.builder;
using jalnemex.strategy.entity.fence;


namespace jalnemex.strategy.scene.homesite
{
	public abstract class BaseEntitySetMediator : Mediator
	{
		[Inject]
		public EntitySetModel EntitySetModel { get; set; }
		[Inject]
		public IComponentRepository<EntityViewImmutableModel, EntityType> EntityViewImmutableModels { get; set; }
		[Inject]
		public IComponentRepository<EntityConstructionViewImmutableModel, EntityType> EntityConstructionViewImmutableModels { get; set; }
		[Inject]
		public EntityFenceSetModel EntityFenceSetModel { get; set; }

        /// <summary>
        /// Types in this set use a generic tower prefab picked by footprint size instead of a
        /// per-level path. For example, a Turret of size 3 loads prefabs/towers/DefaultTower3.
        /// </summary>
        public static HashSet<EntityType> TurretEntities = new HashSet<EntityType>(EntityTypeEqualityComparer.Default){
            EntityType.AirBomber,
            EntityType.Turret,
            EntityType.MineLauncher,
            EntityType.TeslaTower,
            EntityType.AirDefence,
            EntityType.RocketLauncher
        };

		/// <summary>
		/// Hook for subclasses; by default every entity is shown.
		/// </summary>
		protected virtual bool IsEntityVisible(int entityID)
		{
			return true;
		}

		protected void SetViewData(int entityID)
		{
			// The buffer goes back to the pool as soon as the view call returns, whether or not
			// GetViewData succeeded.
			var buffer = SharedPools.Default<EntitySetView.ViewData>().Allocate();
			if (GetViewData(entityID, buffer))
			{
				EntitySetView.SetViewData(buffer);
			}
			SharedPools.Default<EntitySetView.ViewData>().Free(buffer);
		}

		/// <summary>
		/// Returns false for entities of type None and for non-turret types that have no prefab at
		/// their current level; the buffer is then only partly filled.
		/// </summary>
		protected bool GetViewData(int entityID, EntitySetView.ViewData buffer)
		{
			var entityModel = EntitySetModel.GetEntityModelByID(entityID);
			var entityType = entityModel.Type;

			if (entityType == EntityType.None)
			{
				return false;
			}

			var entityViewImmutableModel = EntityViewImmutableModels.GetByOwner(entityType);

			string prefabPath;
			// Turret types skip the per-level lookup. For other types, a level with no entry in
			// PrefabPath means no view data, and the buffer is left partly filled.
			if(TurretEntities.Contains(entityType)) {
				prefabPath = "prefabs/towers/DefaultTower"+entityViewImmutableModel.Size;
			} else if (!entityViewImmutableModel.PrefabPath.TryGetValue(entityModel.Level, out prefabPath)) {
				return false;
			}

			var size = entityViewImmutableModel.Size;
			var name = string.Format("Entity ({0})", entityID);
			var coordinates = entityModel.Coordinates;
			// Types with no construction view model get an empty building-site prefab path below.
			var constructionModel = EntityConstructionViewImmutableModels.GetByOwner(entityType);
			var isVisible = IsEntityVisible(entityID);
			// Fence prefab is looked up by the entity's footprint size.
			var constructionPrefabPath = EntityFenceSetModel.FenceDescriptions.TryGet(size);
			var isUpgrading = entityModel.EntityState == EntityStateType.Upgrading;
			var isBeingConstructed = entityModel.EntityState == EntityStateType.Building;

			buffer.BuildingSitePrefabPath = constructionModel == null ? string.Empty : constructionModel.PrefabPath;
			buffer.EntityID               = entityID;
			buffer.ConstructionPrefabPath = constructionPrefabPath;
			buffer.Coordinates            = entityModel.Coordinates;
			buffer.Size                   = size;
			buffer.IsUpgrading            = isUpgrading;
			buffer.IsBeingConstructed     = isBeingConstructed;
			buffer.Name                   = name;
			buffer.IsVisible              = isVisible;

			buffer.Coordinates = coordinates;
			buffer.Level = entityModel.Level;
			buffer.PrefabPath = prefabPath;

			return true; 
		}


		protected void SetViewDatas()
		{
			// Builds data for all entities in one batch. A buffer that GetViewData rejects goes
			// straight back to the pool, and that entity is skipped.
			var viewDatas = ListPool<EntitySetView.ViewData>.Allocate();
			var entityInstances = EntitySetModel.EntityInstances;
			foreach (var kvp in entityInstances)
			{
				var entityModel = kvp.Value;
				var entityID =  entityModel.ID;
				var buffer = SharedPools.Default<EntitySetView.ViewData>().Allocate();
				if (!GetViewData(entityID, buffer))
				{
					SharedPools.Default<EntitySetView.ViewData>().Free(buffer);
					continue;
				}
				viewDatas.Add(buffer);
			}
			// After the view has the whole batch, every buffer and the list itself are returned to
			// their pools.
			EntitySetView.SetViewDatas(viewDatas);
			foreach (var viewData in viewDatas)
			{
				SharedPools.Default<EntitySetView.ViewData>().Free(viewData);
			}
			ListPool<EntitySetView.ViewData>.Free(ref viewDatas);
		}


		/// <summary>
		/// Replaces the model coordinates with the given position and calls RepositionEntity with
		/// true. The overload below keeps the model coordinates and passes false.
		/// </summary>
		protected void UpdatePositon(int entityID, Vector2 position)
		{
			var buffer = SharedPools.Default<EntitySetView.ViewData>().Allocate();
			if (GetViewData(entityID, buffer))
			{
				buffer.Coordinates = position;
				EntitySetView.RepositionEntity(buffer, true);
			}

			SharedPools.Default<EntitySetView.ViewData>().Free(buffer);
		}

		protected void UpdatePositon(int entityID)
		{
			var buffer = SharedPools.Default<EntitySetView.ViewData>().Allocate();
			if (GetViewData(entityID, buffer))
			{
				EntitySetView.RepositionEntity(buffer, false);
			}

			SharedPools.Default<EntitySetView.ViewData>().Free(buffer);
		}

		protected void SetWorkFence(int entityID, bool state)
		{
			// Adding a fence needs the full view data, while removing one uses only the ID. Both
			// still require GetViewData to succeed.
			var buffer = SharedPools.Default<EntitySetView.ViewData>().Allocate();
			if (GetViewData(entityID, buffer))
			{
				if (state)
				{
					EntitySetView.AddEntityWorkFence(buffer);
				}
				else
				{
					EntitySetView.RemoveEntityWorkFence(entityID);
				}
			}

			SharedPools.Default<EntitySetView.ViewData>().Free(buffer);
		}

		protected void SetConstruction(int entityID)
		{
			var buffer = SharedPools.Default<EntitySetView.ViewData>().Allocate();
			if (GetViewData(entityID, buffer))
			{
				EntitySetView.SetEntityConstructionState(buffer);
			}


			SharedPools.Default<EntitySetView.ViewData>().Free(buffer);
		}

		protected void Upgrade(int entityID)
		{
			var buffer = SharedPools.Default<EntitySetView.ViewData>().Allocate();
			if (GetViewData(entityID, buffer))
			{
				EntitySetView.UpgradeEntity(buffer);
			}

			SharedPools.Default<EntitySetView.ViewData>().Free(buffer);
		}

		/// <summary>
		/// Supplied by subclasses; every helper above sends its data to this view.
		/// </summary>
		protected abstract EntitySetView EntitySetView { get; }
	}
}
