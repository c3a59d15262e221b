/*
 * Creates the on-screen view for the unit with the injected ID. It checks in order that no view
 * exists yet, that runtime and static data exist, and that the type has UnitTypeData and view
 * data, logging and failing at the first missing piece. Prefab and sprite paths are then chosen
 * for the type's level and written into a pooled EntityViewSetup. SpriteAnimiations uses that
 * setup to fill a new GameEntityView. The view is activated, scaled and stored in
 * UnitInstanceViews, and UnitSpawnedSignal is dispatched with the ID.
 */
namespace jalnemex.strategy.army.controller
{
    using System.Collections.Generic;
    using jalnemex.core.collections;
    using jalnemex.core.pools;
    using jalnemex.core.repositories;
    using UnityEngine;
    using strategy.buildings;
    using strategy.entity;
    using strategy.core;
    using global::core.spriteanimations;
    using ai;
    using strange.extensions.command.impl;

    public class UnitSpawnCommand : Command
    {
        [Inject]
        public int ID { get; set; }

        [Inject]
        public ICrudRepository<UnitRuntimeData> MutableModels { get; set; }

        [Inject]
        public IUnindexedComponentRepository<GameEntityView, GameEntity> UnitInstanceViews { get; set; }

        [Inject]
        public IReadOnlyRepository<UnitData> ImmutableModels { get; set; }

        [Inject]
        public IResourceProvider ResourceProvider { get; set; }

        [Inject]
        public UnitSpawnedSignal UnitSpawnedSignal { get; set; }

        [Inject]
        public IComponentRepository<EntityViewImmutableModel, EntityType> EntityViewData { get; set; }

        [Inject]
        public IComponentRepository<UnitTypeData, EntityType> UnitTypeDatas { get; set; }

        [Inject]
        public SpriteAnimiations SpriteAnimiations { get; set; }

        [Inject]
        public GameEntityService GameEntityService { get; set; }

        public override void Execute()
        {
            var unitEntity = GameEntity.Unit(ID);
            var unitView = UnitInstanceViews.FindByKey(unitEntity);
            // A unit may have only one view, so spawning the same ID twice fails.
            if (unitView != null)
            {
                Debug.Log("There is already a view");
                Fail();
                return;
            }

            var mutableModel = MutableModels.GetByID(ID);
            if (mutableModel == null)
            {
                Debug.Log("No mutable model with this id " + ID);
                Fail();
                return;
            }

            var entityModel = ImmutableModels.GetByID(mutableModel.EntityId);
            if (entityModel == null)
            {
                Debug.Log("No entity mutable model for this mutable model " + mutableModel.ID);
                Fail();
                return;
            }

            var type = entityModel.Type;

            var unitTypeData = UnitTypeDatas.GetByOwner(type);
            if (unitTypeData == null)
            {
                Debug.Log("Trying to spawn a unit we have no level information for " + type);
                Fail();
                return;
            }
            // The level comes from the per-type UnitTypeData, so every unit of a type uses that
            // type's assets.
            var level = unitTypeData.Level;

            // Villager and BuilderUnit always use the level-0 entries.
            if (type == EntityType.Villager || type == EntityType.BuilderUnit)
                level = 0;

            var view = EntityViewData.GetByOwner(type);
            if (view == null)
            {
                Debug.Log("Trying to spawn a unit we have no view information for " + type);
                Fail();
                return;
            }

            var prefabPath = view.PrefabPath;
            KeyValuePair<int, string> prefabEntry;
            // Failing to find a prefab or sprite entry for the level stops the spawn before any
            // view is built.
            if (!prefabPath.GetByLessOrEqualKey(level, out prefabEntry))
            {
                Debug.Log($"Unable to get prefab path information for {type} and level {level}");
                Fail();
                return;
            }

            var spritePath = view.SpritePath;
            KeyValuePair<int, string> spriteEntry;
            if (!spritePath.GetByLessOrEqualKey(level, out spriteEntry))
            {
                Debug.Log($"Unable to get sprite path information for {type} and level {level}");
                Fail();
                return;
            }

            // Empty view of size 1, passed to SpriteAnimiations through viewSetup.Buffer to be
            // filled.
            var entityView = new GameEntityView { Size = 1 };

            var viewSetup = SharedPools.Default<EntityViewSetup>().Allocate();
            viewSetup.GameEntity = unitEntity;
            viewSetup.Buffer = entityView;
            viewSetup.EntityType = type;
            viewSetup.PrefabPath = prefabEntry.Value;
            viewSetup.SpritePath = spriteEntry.Value;

            SpriteAnimiations.GetEntityView(viewSetup);

            // Buffer is cleared before the setup goes back to the pool, so the pooled object does
            // not keep a reference to this view for its next user.
            viewSetup.Buffer = null;
            SharedPools.Default<EntityViewSetup>().Free(ref viewSetup);

            entityView.SetActive(true);

            // Scaling uses the static data's Size and is skipped when the root is missing or not
            // ready.
            if (!entityView.Root.IsNullOrNotReady())
                entityView.Root.AsTransform().localScale = entityModel.Size;

            // The view is stored before the dispatch, so UnitSpawnedSignal listeners can find it
            // with FindByKey.
            UnitInstanceViews.Add(entityView);

            UnitSpawnedSignal.Dispatch(ID);
        }
    }
}
