using System.Collections.Generic;
using core.spriteanimations;
using jalnemex.core.collections;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.wall;
using UnityEngine;

namespace jalnemex.strategy.buildings
{
    /// <summary>
    /// Creates and removes the views of the site's buildings: each view is built from the prefab
    /// and sprites its type's view description gives for its level, placed at the entity's
    /// coordinates and kept in the view repository under its building.
    /// </summary>
    public class BuildingViewController
    {
        [Inject]
        public IUnindexedComponentRepository<GameEntityView, GameEntity> BuildingViews { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public SpriteAnimiations SpriteAnimiations { get; set; }

        [Inject]
        public IResourceProvider ResourceProvider { get; set; }

        [Inject]
        public StartBuildingViewsSignal StartBuildingViewsSignal { get; set; }

        /// <summary>
        /// Spawns a view for every entity of the set that has none, then tells the mediators to
        /// take them up.
        /// </summary>
        public void StartBuildingViews()
        {
            var ids = new List<int>(EntitySetModel.EntityInstances.Keys);
            for (int i = 0; i < ids.Count; i++)
            {
                SpawnBuildingView(ids[i]);
            }
            StartBuildingViewsSignal.Dispatch();
        }

        /// <summary>
        /// Removes every building view; unit views are left in the repository.
        /// </summary>
        public void StopBuildingViews()
        {
            for (int i = BuildingViews.Count() - 1; i >= 0; i--)
            {
                var view = BuildingViews[i];
                if (view.GameEntity.IsBuilding())
                {
                    ReleaseView(view);
                    BuildingViews.Remove(view);
                }
            }
        }

        /// <summary>
        /// Does nothing when the entity is unknown, already has a view, or its type has no view
        /// description for its level. The parts show the pattern of the entity's state.
        /// </summary>
        public void SpawnBuildingView(int entityID)
        {
            var entity = EntitySetModel.GetEntityModelByID(entityID);
            var building = GameEntity.Building(entityID);
            if (entity == null || BuildingViews.Exists(building))
            {
                return;
            }

            var view = new GameEntityView();
            view.Level = entity.Level;
            if (!BuildView(view, building, entity.Type, entity.Level))
            {
                Debug.Log("No view description for " + entity.Type + " at level " + entity.Level);
                return;
            }

            view.Position = entity.Coordinates;
            view.SetActive(true);
            view.SetPattern(entity.EntityState == EntityStateType.Building ? AnimatorPartSettings.Construction :
                entity.EntityState == EntityStateType.Upgrading ? AnimatorPartSettings.Upgrade : AnimatorPartSettings.Idle);
            BuildingViews.Add(view);
        }

        public void RemoveBuildingView(int entityID)
        {
            var view = BuildingViews.FindByKey(GameEntity.Building(entityID));
            if (view != null)
            {
                ReleaseView(view);
                BuildingViews.Remove(view);
            }
        }

        /// <summary>
        /// Rebuilds the view from the new level's prefab when the level changed and that level
        /// uses another prefab or sprites. True when the view was rebuilt.
        /// </summary>
        public bool UpdateBuildingView(GameEntityView view, int level)
        {
            var oldLevel = view.Level;
            if (!view.SetLevel(level))
            {
                return false;
            }

            var description = EntityService.GetEntityViewDescriptionByType(view.EntityType);
            KeyValuePair<int, string> oldPrefab, newPrefab, oldSprite, newSprite;
            if (description == null ||
                !description.PrefabPath.GetByLessOrEqualKey(level, out newPrefab) ||
                !description.SpritePath.GetByLessOrEqualKey(level, out newSprite))
            {
                return false;
            }
            if (description.PrefabPath.GetByLessOrEqualKey(oldLevel, out oldPrefab) && oldPrefab.Value == newPrefab.Value &&
                description.SpritePath.GetByLessOrEqualKey(oldLevel, out oldSprite) && oldSprite.Value == newSprite.Value)
            {
                return false;
            }

            ReleaseView(view);
            view.Parts.Clear();
            view.Effects = null;
            BuildView(view, view.GameEntity, view.EntityType, level);
            view.SetActive(true);
            view.SetPattern(view.ActivePattern);
            return true;
        }

        /// <summary>
        /// Fills the view's root, parts and effects from the prefab and sprites of the level; false
        /// when the type has none.
        /// </summary>
        private bool BuildView(GameEntityView view, GameEntity building, EntityType type, int level)
        {
            var description = EntityService.GetEntityViewDescriptionByType(type);
            KeyValuePair<int, string> prefabEntry, spriteEntry;
            if (description == null ||
                !description.PrefabPath.GetByLessOrEqualKey(level, out prefabEntry) ||
                !description.SpritePath.GetByLessOrEqualKey(level, out spriteEntry))
            {
                return false;
            }

            view.Size = description.Size;

            var viewSetup = SharedPools.Default<EntityViewSetup>().Allocate();
            viewSetup.GameEntity = building;
            viewSetup.Buffer = view;
            viewSetup.EntityType = type;
            viewSetup.PrefabPath = prefabEntry.Value;
            viewSetup.SpritePath = spriteEntry.Value;

            SpriteAnimiations.GetEntityView(viewSetup);

            viewSetup.Buffer = null;
            SharedPools.Default<EntityViewSetup>().Free(ref viewSetup);
            return true;
        }

        /// <summary>
        /// The sprites are emptied before the root goes back to its pool.
        /// </summary>
        private void ReleaseView(GameEntityView view)
        {
            view.ClearSprites();
            if (view.Root != null)
            {
                ResourceProvider.Return(ref view.Root);
            }
        }
    }
}
