using System.Collections.Generic;
using jalnemex.core.repositories;
using jalnemex.strategy.buildings;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.collector;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.homesite
{
    /// <summary>
    /// Plays the work loop on a collector while it produces, that is while it runs (idle or
    /// boosted) and is not full, and the idle loop otherwise. A view's request is only changed when
    /// its collector starts or stops producing.
    /// </summary>
    public class CollectorSetMediator : Mediator
    {
        [Inject]
        public IComponentRepository<CollectorMutableModel, int> CollectorMutableModels { get; set; }

        [Inject]
        public IUnindexedComponentRepository<GameEntityView, GameEntity> GameEntityViews { get; set; }

        [Inject]
        public CollectorService CollectorService { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        private readonly Dictionary<int, bool> _producing = new Dictionary<int, bool>();

        void Update()
        {
            for (int i = 0; i < CollectorMutableModels.Count(); i++)
            {
                var buildingID = CollectorMutableModels[i].BuildingID;
                var view = GameEntityViews.FindByKey(GameEntity.Building(buildingID));
                var entity = EntitySetModel.GetEntityModelByID(buildingID);
                if (view == null || entity == null)
                {
                    continue;
                }

                var producing = (entity.EntityState == EntityStateType.Idle || entity.EntityState == EntityStateType.Boosting) &&
                                !CollectorService.IsCollectorFull(buildingID);
                bool wasProducing;
                if (_producing.TryGetValue(buildingID, out wasProducing) && wasProducing == producing)
                {
                    continue;
                }

                _producing[buildingID] = producing;
                view.SetAnimationRequest(global::core.spriteanimations.AnimationRequest.Loop(producing ? global::core.spriteanimations.AnimationType.BuildingWork : global::core.spriteanimations.AnimationType.Idle));
            }
        }
    }
}
