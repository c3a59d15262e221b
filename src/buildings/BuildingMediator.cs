/*
 * Drives building views in the map layer frame by frame. New or rebuilt view roots are parented
 * under BuildingViewLayer. Each Update refreshes the view for the building's level, places it and
 * sets its sorting order when something changed, and turns its forward toward the target set by
 * rotation signals. LateUpdate then feeds every sprite part of each building to SpriteAnimiations.
 */
using System.Collections.Generic;
using core.spriteanimations;
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.ai;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.wall;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.buildings {
    public class BuildingMediator : Mediator {

        private const float RotationSpeedInDegrees = 360;
        
        [Inject]
        public BuildingViewLayer BuildingViewLayer { get; set; }
        
        [Inject]
        public IUnindexedComponentRepository<GameEntityView, GameEntity> BuildingViews { get; set; }
        
        [Inject]
        public SetEntityRotationSignal SetEntityRotationSignal { get; set; }
        
        [Inject]
        public GameEntityService GameEntityService { get; set; }
        
        [Inject]
        public MapService MapService { get; set; }
        
        [Inject]
        public SpriteAnimiations SpriteAnimiations { get; set; }
        
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }
        
        [Inject]
        public SortingOrderService SortingOrderService { get; set; }
        
        [Inject]
        public EntityViewAddedSignal EntityViewAddedSignal { get; set; }
        
        [Inject]
        public SetEntityStopAllSignal SetEntityStopAllSignal { get; set; }
        
        [Inject]
        public StartBuildingViewsSignal StartBuildingViewsSignal { get; set; }
        
        [Inject]
        public BuildingViewController BuildingViewController { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }
        
        /// <summary>
        /// Reused by LateUpdate for every building and cleared after each one, so no new list is
        /// allocated per frame.
        /// </summary>
        protected List<AnimatorPart> PartsBuffer;
        
        void Awake() {
            PartsBuffer = new List<AnimatorPart>();
        }
        
        public override void OnRegister() {
            base.OnRegister();
            
            SetEntityRotationSignal.AddListener(OnRotationChanged);
            EntityViewAddedSignal.AddListener(OnEntityViewAdded);
            SetEntityStopAllSignal.AddListener(OnStopAll);
            
            StartBuildingViewsSignal.AddListener(OnStartBuildingViews);
        }

        /// <summary>
        /// Reattaches every view already in the repository, as if each had just been added.
        /// </summary>
        private void OnStartBuildingViews() {
            for(int i = 0; i < BuildingViews.Count(); i++) {
                GameEntityView buildingView = BuildingViews[i];
                OnEntityViewAdded(buildingView.GameEntity.ID);
            }
        }

        private void OnStopAll(EntityStopAllActionsInfo info) {
            if(info.GameEntity.Type != GameEntityType.Building) {
                return;
            }
        }

        /// <summary>
        /// Setting the world position to zero before SetParent leaves the root at the origin,
        /// because SetParent keeps world position by default. UpdatePosition then writes the real
        /// local position. An id without a view is ignored.
        /// </summary>
        private void OnEntityViewAdded(int entityID) {
            var buildingView = BuildingViews.FindByKey(GameEntity.Building(entityID));
            if(buildingView != null) {
                var buildingRoot = buildingView.Root.AsTransform();
                buildingRoot.position = Vector3.zero;
                buildingRoot.SetParent(BuildingViewLayer.transform);
            }
        }
        
        public override void OnRemove() {
            base.OnRemove();
            
            SetEntityRotationSignal.RemoveListener(OnRotationChanged);
            
            EntityViewAddedSignal.RemoveListener(OnEntityViewAdded);
            
            SetEntityStopAllSignal.RemoveListener(OnStopAll);
            StartBuildingViewsSignal.RemoveListener(OnStartBuildingViews);
        }
        
        /// <summary>
        /// Only stores the normalized direction from the building's center to the target's map
        /// position. Update turns the view toward it over several frames.
        /// </summary>
        private void OnRotationChanged(EntityRotationInfo info) {
            var entity = info.GameEntity;
            if(entity.Type != GameEntityType.Building) {
                return;
            }

            var sourcePosition = GameEntityService.GetCenterWorldPosition(info.GameEntity);
            var targetPosition = MapService.GetPosition(info.Target);
            var direction = (targetPosition - sourcePosition).normalized;
            var spriteAnimator = BuildingViews.FindByKey(entity);

            if(spriteAnimator != null) {
                spriteAnimator.SetTargetForward(direction);
            }
        }

        void Update() {
            for(int i = 0; i < BuildingViews.Count(); i++) {
                GameEntityView buildingView = BuildingViews[i];

                if(!buildingView.GameEntity.IsBuilding()) {
                    continue;
                }
                
                // A true result means the view was swapped for this level. The new root is
                // reparented, and its position update is forced so it appears in place at once.
                var level = GameEntityService.GetLevel(buildingView.GameEntity);
                var newView = false;
                if(this.BuildingViewController.UpdateBuildingView(buildingView, level)) {
                    OnEntityViewAdded(buildingView.GameEntity.ID);
                    newView = true;
                }
                
                UpdatePosition(buildingView, newView);
                
                // Turns the view by a fixed 3 degrees per frame, not scaled by frame time, and
                // stops once it is within 3 degrees. For example, an angle of -10 becomes -7, then
                // -4, then -1, and turning stops there.
                var signedAngleTowardsTarget = Vector2.SignedAngle(buildingView.Forward, buildingView.TargetForward);
                var rotationAngle = 3f;
                if((Mathf.Abs(signedAngleTowardsTarget) > rotationAngle)) {
                    if(signedAngleTowardsTarget < 0) {
                        rotationAngle *= -1;
                    }
                    var forward = Quaternion.AngleAxis(rotationAngle, Vector3.forward) * buildingView.Forward;
                    buildingView.SetForward(forward);
                }
            }
        }

        /// <summary>
        /// Places the root only when needed. That covers a move of at least one unit on either axis
        /// since the last recalculation, a repositioned flag set now or last time, a changed
        /// animator pattern, or force. The sorting order comes from the size-offset position.
        /// </summary>
        private void UpdatePosition(GameEntityView item, bool force = false) {
            var root = item.Root.AsTransform();
            if(root != null) {
                var lastFramePosition = item.Position;

                var offset = MapService.GetCoordinateOffset(item.Size);
                lastFramePosition += offset;
                
                // For example, with the last recalculation at (5,5), a position of (5.6,5)
                // triggers nothing, while (6,5) triggers an update.
                var positionDif = Mathf.Abs(item.Position.x - item.LastRecalculatedPosition.x) >= 1 ||
                                  Mathf.Abs(item.Position.y - item.LastRecalculatedPosition.y) >= 1;
                var patternDif = !(item.LastActivePattern == item.ActivePattern);
                var updatePosition = positionDif ||
                                     item.IsRepositioned ||
                                     item.WasRepositioned ||
                                     patternDif;
                if(updatePosition || force) {
                    var unitPosition = MapService.GetPosition(lastFramePosition);
                    root.TrySetLocalPosition(new Vector3(unitPosition.x, unitPosition.y, root.localPosition.z));
                    var sortingOrder = SortingOrderService.GetOrder(lastFramePosition);
                    // Repositioned views are lifted by the map's movement offset minus one, so
                    // they sort relative to moving entities.
                    if(item.IsRepositioned) {
                        sortingOrder += MapService.GetMovementOrderOffset() - 1;
                    }
                    item.SetSortingOrder(SortingOrderService, sortingOrder);
                    // Stores the compared values for the next frame. WasRepositioned gives one
                    // more recalculation after IsRepositioned clears, which removes the movement
                    // offset.
                    item.LastRecalculatedPosition = item.Position;
                    item.WasRepositioned = item.IsRepositioned;
                    item.LastActivePattern = item.ActivePattern;
                }
            }
        }
        
        /// <summary>
        /// Runs after every Update, so sprite animation uses the patterns and forwards set this
        /// frame. The whole pass is skipped while SpriteAnimiations.UpdateEnabled is false.
        /// </summary>
        void LateUpdate() {
            if(!SpriteAnimiations.UpdateEnabled) {
                return;
            }

            for(int count = BuildingViews.Count(), i = 0; i < count; i++) {
                var buildingView = BuildingViews[i];
                if(buildingView.GameEntity.Type != GameEntityType.Building) {
                    continue;
                }

                buildingView.GetSpriteAnimators(PartsBuffer);
                for(int partCount = PartsBuffer.Count, j = 0; j < partCount; j++) {
                    var part = PartsBuffer[j];
                    var result = SpriteAnimiations.SetSpriteAnimation(part, buildingView);
                }
                PartsBuffer.Clear();
            }
        }
    }
}
