using jalnemex.core.repositories;
using jalnemex.strategy.buildings;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.entity.wall;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
    /// <summary>
    /// Shows how full a storage building is through its storage indicator part: the fill, from 0
    /// to 1, picks the frame among the indicator's frames.
    /// </summary>
    public class BaseStorageMediator : Mediator
    {
        [Inject]
        public IUnindexedComponentRepository<GameEntityView, GameEntity> BuildingViews { get; set; }

        [Inject]
        public StartBuildingViewsSignal StartBuildingViewsSignal { get; set; }

        [Inject]
        public StorageService StorageService { get; set; }

        /// <summary>
        /// Buildings without a view or an indicator are ignored. With 5 frames, a fill of 0.5 shows
        /// frame 2.
        /// </summary>
        protected void SetNormalizedAmount(int entityID, float normalizedAmount)
        {
            var view = BuildingViews.FindByKey(GameEntity.Building(entityID));
            var indicator = view == null ? null : view.GetAnimationPartByType(AnimatorPartType.StorageIndicator);
            if (indicator == null)
            {
                return;
            }

            var frames = indicator.GetCurrentDescription().Frames;
            var frame = frames > 1 ? Mathf.FloorToInt(Mathf.Clamp01(normalizedAmount) * (frames - 1)) : 0;
            indicator.SetFrame(frame, true);
        }
    }
}
