/*
 * Keeps unit views on screen in step with entity signals. It handles rotation, path, visibility,
 * animation, position, stop and attack signals and applies each one to the matching
 * GameEntityView. Paths holds one EntityPathInfo per entity. Unity's per-frame Update interpolates
 * each stored path by wall-clock time, moves and turns the view, sets Walk or Idle, and drops
 * paths that are finished or have no usable view. A direct position, animation, rotation or stop
 * signal cancels the entity's stored path so Update stops driving it. Listeners are added in
 * OnRegister and removed in OnRemove, which also empties Paths.
 */
namespace jalnemex.strategy.army.controller
{
    using System;
    using System.Collections.Generic;
    using jalnemex.core.extensions;
    using jalnemex.core.pools;
    using jalnemex.core.repositories;
    using ai;
    using strategy.buildings;
    using strategy.core;
    using strategy.scene.map;
    using services;
    using strange.extensions.mediation.impl;
    using UnityEngine;
    using global::core.spriteanimations;

    public class NewUnitBehaviorMediator : Mediator
    {
        [Inject]
        public UnitViewLayer View { get; set; }

        /// <summary>
        /// Not injected: this mediator builds its own instance in OnRegister, so each mediator
        /// keeps its own set of moving entities.
        /// </summary>
        public IUnindexedComponentRepository<EntityPathInfo, GameEntity> Paths;

        [Inject]
        public SetEntityRotationSignal SetEntityRotationSignal { get; set; }

        [Inject]
        public SetEntityPathSignal SetEntityPathSignal { get; set; }

        [Inject]
        public SetEntityVisibleSignal SetEntityVisibleSignal { get; set; }

        [Inject]
        public SetEntityAnimationSignal SetEntityAnimationSignal { get; set; }

        [Inject]
        public SetEntityPositionSignal SetEntityPositionSignal { get; set; }

        [Inject]
        public SetEntityStopAllSignal SetEntityStopAllSignal { get; set; }

        [Inject]
        public SetEntityAttackSignal SetEntityAttackSignal { get; set; }

        [Inject]
        public IUnindexedComponentRepository<GameEntityView, GameEntity> GameEntityViews { get; set; }

        [Inject]
        public MapService MapService { get; set; }

        [Inject]
        public GameEntityService GameEntityService { get; set; }

        [Inject]
        public SortingOrderService SortingOrderService { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            // Each EntityPathInfo is keyed by its own GameEntity. The repository is created before
            // the listeners are attached so that no handler can run against a null Paths.
            Paths = new UnindexedComponentRepository<EntityPathInfo, GameEntity>(x => x.GameEntity);

            SetEntityRotationSignal.AddListener(EntitySetRotation);
            SetEntityPathSignal.AddListener(OnSetEntityPath);
            SetEntityVisibleSignal.AddListener(OnEntityVisibilityChanged);
            SetEntityAnimationSignal.AddListener(OnEntityAnimation);
            SetEntityPositionSignal.AddListener(OnEntityPositionChanged);
            SetEntityStopAllSignal.AddListener(OnEntityStopAllActions);
            SetEntityAttackSignal.AddListener(OnEntityAttack);
        }

        private void OnEntityAttack(EntitySetAttackInfo entitySetAttackInfo)
        {
            // Only unit attackers get an attack animation; buildings and any other entity type are
            // ignored.
            if (entitySetAttackInfo.Attacker.Type != GameEntityType.Unit)
                return;

            var view = GameEntityViews.FindByKey(GameEntity.Unit(entitySetAttackInfo.Attacker.ID));

            // The attack animation is requested once, not looped, and the view is looked up under
            // a unit key rebuilt from the attacker's ID.
            if (view != null)
                view.SetAnimationRequest(AnimationRequest.Once(global::core.spriteanimations.AnimationType.Attack), true);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            SetEntityRotationSignal.RemoveListener(EntitySetRotation);
            SetEntityPathSignal.RemoveListener(OnSetEntityPath);
            SetEntityVisibleSignal.RemoveListener(OnEntityVisibilityChanged);
            SetEntityAnimationSignal.RemoveListener(OnEntityAnimation);
            SetEntityPositionSignal.RemoveListener(OnEntityPositionChanged);
            SetEntityStopAllSignal.RemoveListener(OnEntityStopAllActions);
            SetEntityAttackSignal.RemoveListener(OnEntityAttack);

            // Dropping the stored paths keeps Update from moving views of entities this mediator
            // no longer listens for.
            Paths.Clear();
        }

        private void OnEntityStopAllActions(EntityStopAllActionsInfo info)
        {
            var entity = info.GameEntity;
            if (entity.Type == GameEntityType.Building)
                return;

            // Only an entity that was walking a path is switched back to the Idle loop. A
            // stationary entity keeps whatever animation it was playing.
            if (Paths.Exists(entity))
            {
                var view = GameEntityViews.FindByKey(entity);

                view.SetAnimationRequest(AnimationRequest.Loop(global::core.spriteanimations.AnimationType.Idle));
            }

            Paths.Remove(entity);
        }

        private void OnEntityPositionChanged(EntityPositionInfo info)
        {
            if (info.GameEntity.Type == GameEntityType.Building)
                return;

            var id = info.GameEntity.ID;

            // The key is rebuilt as a unit with the same ID, so any non-building entity is looked
            // up as a unit.
            var view = GameEntityViews.FindByKey(GameEntity.Unit(id));
            if (view != null)
            {
                // A direct position overrides a running path. Without this removal, the next
                // Update would pull the unit back onto its path.
                Paths.Remove(info.GameEntity);
                SetPosition(view, info.Coordinate);
            }
        }

        /// <summary>
        /// Converts a tile coordinate to a local position. Sorting order is updated only when
        /// TrySetLocalPosition reports that the transform really moved, and nothing happens while
        /// the view is not Ready.
        /// </summary>
        protected void SetPosition(GameEntityView item, Coordinate position)
        {
            if (!item.Ready())
                return;

            var unitPosition = GetUnitPosition(position);

            var movementApplied = item.Root.AsTransform().TrySetLocalPosition(unitPosition);

            if (movementApplied)
            {
                // Sorting order is taken from the coordinate shifted by MapService's one-tile
                // offset, not from the unit's own tile.
                var offsetTile = MapService.GetCoordinateOffset(1);
                position += Coordinate.FromVector2(offsetTile);
                var sortOrder = SortingOrderService.GetOrder(position, 0);
                item.SetSortingOrder(SortingOrderService, sortOrder);
            }
        }

        private void OnEntityAnimation(EntityAnimationInfo info)
        {
            if (info.GameEntity.Type == GameEntityType.Building)
                return;

            var id = info.GameEntity.ID;

            var view = GameEntityViews.FindByKey(GameEntity.Unit(id));

            // The path is removed before the null-view check, so an entity without a view still
            // loses its stored path.
            Paths.Remove(info.GameEntity);

            if (view == null)
                return;

            // State true loops the requested animation; false returns the unit to the Idle loop.
            if (info.State)
                view.SetAnimationRequest(AnimationRequest.Loop(info.AnimationName));
            else
                view.SetAnimationRequest(AnimationRequest.Loop(global::core.spriteanimations.AnimationType.Idle));
        }

        private void OnEntityVisibilityChanged(EntityVisibilityInfo info)
        {
            if (info.GameEntity.Type == GameEntityType.Building)
                return;

            var id = info.GameEntity.ID;
            var view = GameEntityViews.FindByKey(GameEntity.Unit(id));

            if (view == null)
                return;

            view.SetActive(info.Visible);
        }

        private void OnSetEntityPath(EntityPathInfo info)
        {
            if (info.GameEntity.Type == GameEntityType.Building)
                return;

            // A null or empty path is ignored, and any path already stored for the entity stays in
            // effect.
            if (info.Path.IsNullOrEmpty())
                return;

            // Remove then Add replaces an older path, which keeps at most one entry per entity.
            Paths.Remove(info.GameEntity);
            Paths.Add(info);
        }

        private void Update()
        {
            // Entities to drop are collected in a pooled list and removed after the loop, because
            // removing inside the indexed loop would shift the remaining indices and skip entries.
            var cleanList = ListPool<GameEntity>.Allocate();
            for (int i = 0; i < Paths.Count(); i++)
            {
                var current = Paths[i];
                var entity = current.GameEntity;
                var view = GameEntityViews.FindByKey(entity);
                if (view == null || view.Root.IsNullOrNotReady())
                {
                    cleanList.Add(entity);
                    continue;
                }

                // Once the arrival time has passed, the unit switches to Idle and its path is
                // dropped. No final SetPosition runs, so the unit stays where the previous frame
                // placed it.
                if (DateTime.Now > current.ArrivalTime)
                {
                    // he's there
                    view.SetAnimationRequest(AnimationRequest.Loop(global::core.spriteanimations.AnimationType.Idle));
                    cleanList.Add(entity);
                    continue;
                }

                // Progress is the elapsed fraction of travel time in seconds. Example: departure
                // at 0 s, arrival at 4 s and now at 1 s give 1 / 4 = 0.25 of the way along Path.
                var elapsed = DateTime.Now - current.DepartTime;
                var total = current.ArrivalTime - current.DepartTime;

                var elapesedTotal = elapsed.TotalSeconds;
                var total2 = total.TotalSeconds;
                var progress = (float)(elapesedTotal / total2);
                // Gives a fractional map coordinate part way along the path, which lets the unit
                // move smoothly between tiles.
                var unitCoordinate = Coordinate.GetCurrentCoordinateFloat(current.Path, progress);

                var unitPosition = GetUnitPosition(unitCoordinate);

                var tr = view.Root.AsTransform();

                if (tr != null)
                {
                    // The facing direction is the step from the current local position to the new
                    // one, measured before SetPosition moves the view.
                    var originalpos = tr.localPosition;
                    var dif = unitPosition - originalpos;

                    view.SetForward(dif);
                    SetPosition(view, unitCoordinate);
                }

                // Because arrivals were already handled above, progress is at most 1 here. Exactly
                // 1 selects Idle; anything less selects Walk.
                if (progress < 1)
                    view.SetAnimationRequest(AnimationRequest.Loop(global::core.spriteanimations.AnimationType.Walk));
                else
                    view.SetAnimationRequest(AnimationRequest.Loop(global::core.spriteanimations.AnimationType.Idle));
            }
            for (int i = 0; i < cleanList.Count; i++)
            {
                var current = cleanList[i];
                Paths.Remove(current);
            }

            // Returns the list to the pool; the ref parameter lets the pool reset the local
            // variable.
            ListPool<GameEntity>.Free(ref cleanList);
        }

        /// <summary>
        /// Turns a unit toward the map position of info.Target and cancels its path, so Update
        /// cannot turn it back along the route.
        /// </summary>
        private void EntitySetRotation(EntityRotationInfo info)
        {
            if (info.GameEntity.Type == GameEntityType.Building)
                return;

            var id = info.GameEntity.ID;

            var view = GameEntityViews.FindByKey(GameEntity.Unit(id));
            if (view == null)
                return;

            var ownerPosition = MapService.GetPosition(info.Target);
            var tr = view.Root.AsTransform();
            if (tr != null)
            {
                // The direction runs from the view's world position to the target's map position.
                var dif = ownerPosition - view.Root.AsTransform().position;

                view.SetForward(dif);
            }

            Paths.Remove(info.GameEntity);
        }

        /// <summary>
        /// Maps a tile coordinate through MapService with offset 1. SetPosition and Update both use
        /// this method, so moving and positioned units share one mapping.
        /// </summary>
        private Vector3 GetUnitPosition(Coordinate coordinate)
        {
            var vecPos = new Vector2(coordinate.X, coordinate.Y);
            var unitPosition = MapService.GetPositionWithOffset(vecPos, 1);

            return unitPosition;
        }
    }
}
