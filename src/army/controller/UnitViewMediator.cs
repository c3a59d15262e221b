/*
 * Keeps unit views in step with game events and frames. It attaches each newly spawned unit's view
 * to the UnitViewLayer. On every Update it passes each view's type level to the view, and on every
 * LateUpdate it drives sprite animations for unit views. Listeners are added in OnRegister and
 * removed in OnRemove, so the two lists must stay paired.
 */
using core.spriteanimations;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.ai;
using jalnemex.strategy.buildings;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.wall;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.army.controller
{
    public class UnitViewMediator : Mediator
    {
        [Inject]
        public UnitViewLayer UnitViewLayer { get; set; }

        [Inject]
        public UnitSpawnedSignal UnitSpawnedSignal { get; set; }

        [Inject]
        public ICrudRepository<UnitRuntimeData> UnitMutableModels { get; set; }

        [Inject]
        public UnitRemoveSignal UnitRemoveSignal { get; set; }

        [Inject]
        public MapModel MapModel { get; set; }

        [Inject]
        public SortingOrderService SortingOrderService { get; set; }

        [Inject]
        public IUnindexedComponentRepository<GameEntityView, GameEntity> GameEntityViews { get; set; }

        [Inject]
        public IComponentRepository<UnitTypeData, EntityType> UnitTypeDatas { get; set; }

        [Inject]
        public SpriteAnimiations SpriteAnimiations { get; set; }

        [Inject]
        public GameEntityService GameEntityService { get; set; }

        [Inject]
        public AnimationConfig AnimationConfig { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public MapService MapService { get; set; }

        public override void OnRegister()
        {
            UnitRemoveSignal.AddListener(OnRemoveView);
            UnitSpawnedSignal.AddListener(OnUnitSpawned);
        }

        private void OnUnitSpawned(int unitID)
        {
            // Looks the view up by the unit's game entity; AttachView ignores it when it is null
            // or not ready.
            var unitView = GameEntityViews.FindByKey(GameEntity.Unit(unitID));
            UnitViewLayer.AttachView(unitView);
        }

        private void OnRemoveView(int mutableID)
        {
        }

        public override void OnRemove()
        {
            UnitRemoveSignal.RemoveListener(OnRemoveView);
            UnitSpawnedSignal.RemoveListener(OnUnitSpawned);
        }

        private void Update()
        {
            var selectedModel     = EntityService.GetSelectedInstance();
            var armyCampSelected  = selectedModel != null && selectedModel.Type == EntityType.ArmyCamp;

            // Runs over all stored views, not only units; a view whose entity type has no
            // UnitTypeData is left alone.
            for (int i = 0; i < GameEntityViews.Count(); i++)
            {
                var unitView = GameEntityViews[i];
                var unitType = UnitTypeDatas.GetByOwner(unitView.EntityType);

                if (unitType != null && unitView.SetLevel(unitType.Level))
                {
                }
            }
        }

        private void LateUpdate()
        {
            // When animation updates are disabled, no view is animated this frame.
            if (!SpriteAnimiations.UpdateEnabled) return;

            for (int i = 0; i < GameEntityViews.Count(); i++)
            {
                var unitView = GameEntityViews[i];
                // Only unit views are animated here; views of other entity types are skipped.
                if (unitView.GameEntity.Type != GameEntityType.Unit) continue;

                // A pooled list is taken and returned for each view, so no list is kept from one
                // view to the next.
                var pooled = ListPool<AnimatorPart>.Allocate();
                // Animator parts get their animation from SpriteAnimiations only when
                // GetSpriteAnimators reports success.
                if (unitView.GetSpriteAnimators(pooled))
                {
                    for (int j = 0; j < pooled.Count; j++)
                    {
                        var animator = pooled[j];
                        SpriteAnimiations.SetSpriteAnimation(animator, unitView);
                    }
                }

                ListPool<AnimatorPart>.Free(ref pooled);
            }
        }
    }
}
