/*
 * Creates a projectile for the attack in the injected InteractionEntity. Execute finds the
 * projectile definition through the source's offence data and works out where the shot leaves the
 * source and where it lands. It registers a new mutable model with its timing through
 * ProjectileService and announces it with SpawnedProjectileSignal. With a target, the projectile
 * lands on the target's center after one flight time. Without one, it lands on its own launch
 * point at once. A launch point is the source's map position plus a per-direction offset from
 * ProjectileOffsetData.
 */
using System;
using jalnemex.core.collections;
using jalnemex.core.extensions;
using jalnemex.core.repositories;
using jalnemex.strategy.ai;
using jalnemex.strategy.ai.targeting;
using jalnemex.strategy.army;
using jalnemex.strategy.buildings;
using jalnemex.strategy.core;
using jalnemex.strategy.entity.wall;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using UnityEngine;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.projectile
{
    public class SpawnProjectileCommand : Command
    {
        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public ProjectileService ProjectileService { get; set; }

        [Inject]
        public InteractionEntity InteractionEntity { get; set; }

        [Inject]
        public ICrudRepository<UnitRuntimeData> UnitRuntimeDatas { get; set; }

        [Inject]
        public IReadOnlyRepository<UnitData> UnitDatas { get; set; }

        [Inject]
        public IComponentRepository<OffenceData, EntityType> OffenceDatas { get; set; }

        [Inject]
        public GameEntityService GameEntityService { get; set; }

        [Inject]
        public MapService MapService { get; set; }

        [Inject]
        public IUnindexedComponentRepository<GameEntityView, GameEntity> UnitInstanceViews { get; set; }

        [Inject]
        public SpawnedProjectileSignal SpawnedProjectileSignal { get; set; }

        [Inject]
        public IComponentRepository<ProjectileOffsetData, EntityType> BuildingProjectileOffsetDatas { get; set; }

        [Inject]
        public global::core.spriteanimations.SpriteAnimiations SpriteAnimiations { get; set; }
        
        [Inject]
        public IUnindexedComponentRepository<GameEntityView,GameEntity> GameEntityViews { get; set; }
        
        public override void Execute()
        {
            GameEntity source = InteractionEntity.Source;
            GameEntity target = InteractionEntity.Target;
            EntityType entityType = GameEntityService.GetEntityType(source);
            OffenceData offenceData = OffenceDatas.GetByOwner(entityType);
            EntityType projectileImmutableModel = offenceData.ProjectileType;
            ProjectileImmutableModel projectileData = ProjectileService.GetDescription(projectileImmutableModel);
            Vector3 sourceWorldPosition = Vector3.right;

            if(source.IsEmpty)
            {
                return;
            }

            Vector3 targetWorldPosition = Vector3.left;
            // This coordinate is passed to GetSourceWorldPosition so the launch offset is aimed
            // toward the target.
            Coordinate targetCoordinates     = GameEntityService.GetCenterCoordinatePosition(target);
            Coordinate sourceCoordinates     = GameEntityService.GetCenterCoordinatePosition(source);

            // Both starting values are overwritten: targetWorldPosition through out and
            // sourceWorldPosition through ref.
            bool targetWorldPositionExists = GetTargetWorldPosition(target, out targetWorldPosition);
            bool sourceWorldPositionExists = GetSourceWorldPosition(source, targetCoordinates, ref sourceWorldPosition);

            if (!source.IsEmpty && !target.IsEmpty)
            {
                bool hasAttackRequirements = sourceWorldPositionExists && targetWorldPositionExists && projectileData != null;
                if (hasAttackRequirements)
                {
                    float distanceLength = (targetWorldPosition - sourceWorldPosition).magnitude;
                    float movementSpeed = projectileData.MovementSpeed;
                    // Flight time in seconds is distance divided by speed, plus ArcHeight. For
                    // example, 10 units at speed 5 with ArcHeight 1 gives 10 / 5 + 1 = 3. When the
                    // speed's magnitude is 0.0001 or less, the time becomes 0. A float division by
                    // zero yields infinity or NaN without throwing, and that value is then
                    // discarded.
                    float totalTravelTime = distanceLength / movementSpeed + projectileData.ArcHeight;
                    float projectilesSpeed =  Math.Abs(movementSpeed) > 0.0001 ? totalTravelTime : 0;

                    // UpdateProjectilesCommand moves the projectile to Destructing once
                    // DateTime.Now reaches this time.
                    DateTime damageTimestamp = DateTime.Now.AddSeconds(projectilesSpeed);

                    var projectileMutableModel = ProjectileService.Get();
                    projectileMutableModel.EntityID           = projectileData.ID;
                    projectileMutableModel.Source              = source;
                    projectileMutableModel.Target              = target;
                    projectileMutableModel.OriginCoordinates   = sourceWorldPosition;
                    projectileMutableModel.TargetCoordinates   = targetWorldPosition;
                    projectileMutableModel.TotalTravelTime     = projectilesSpeed;
                    projectileMutableModel.SpawnTimestamp      = DateTime.Now;
                    projectileMutableModel.DamageTimestamp     = damageTimestamp;
                    // Starting from None, later UpdateProjectilesCommand calls step the projectile
                    // through Spawning and Travelling.
                    projectileMutableModel.StateType           = ProjectileStateType.None;
                    SpawnedProjectileSignal.Dispatch(projectileMutableModel);
                }
            }
            else if(!source.IsEmpty && target.IsEmpty)
            {
                // Without a target, only the launch point and the definition are needed. The
                // projectile lands where it starts, with zero travel time and damage due at once.
                bool hasAttackRequirements = sourceWorldPositionExists && projectileData != null;
                if(hasAttackRequirements)
                {
                    var projectileMutableModel = ProjectileService.Get();
                    // projectileData is null-checked on this branch, as on the targeted
                    // branch.
                    projectileMutableModel.EntityID           = projectileData.ID;
                    projectileMutableModel.Source              = source;
                    projectileMutableModel.Target              = target;
                    projectileMutableModel.OriginCoordinates   = sourceWorldPosition;
                    projectileMutableModel.TargetCoordinates   = sourceWorldPosition;
                    projectileMutableModel.TotalTravelTime     = 0;
                    projectileMutableModel.SpawnTimestamp      = DateTime.Now;
                    projectileMutableModel.DamageTimestamp     = DateTime.Now;
                    projectileMutableModel.StateType           = ProjectileStateType.None;
                    SpawnedProjectileSignal.Dispatch(projectileMutableModel);
                }
            }
        }
        
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        /// <summary>
        /// localSpaceOffset points from the source's center toward the target cell and serves as
        /// the look direction that picks the offset's animation direction. Units start from their
        /// grid coordinate shifted by (1, 1) and scale the offset by their size. Buildings shift
        /// their coordinate by their view size on both axes and use the gun part. Returns false
        /// when no position is found: coords stays zero for a missing unit or building and becomes
        /// one for other types.
        /// </summary>
        protected bool GetSourceWorldPosition(GameEntity source, Coordinate target, ref Vector3 coords)
        {
            coords = Vector3.zero;
            EntityType entityType          = GameEntityService.GetEntityType(source);
            Vector3    targetWorldPosition = MapService.GetPosition(target);
            Vector3    sourceWorldPosition = GameEntityService.GetCenterWorldPosition(source);
            Vector3    localSpaceOffset    = targetWorldPosition - sourceWorldPosition;
            switch (source.Type)
            {
                case GameEntityType.Unit:
                    UnitRuntimeData unitRuntimeData = UnitRuntimeDatas.GetByID(source.ID);
                    if (unitRuntimeData == null)
                    {
                        return false;
                    }
                    UnitData unitData = UnitDatas.GetByID(unitRuntimeData.EntityId);
                    // Without UnitData the size stays 1 × 1, which leaves the offset unscaled.
                    Vector2 unitSize = Vector2.one;
                    if (unitData != null)
                    {
                        unitSize = unitData.Size;
                    }
                    Coordinate unitTopLeftCoordinates = unitRuntimeData.Coordinate + new Coordinate(1, 1);
                    coords = MapService.GetPosition(unitTopLeftCoordinates);
                    
                    GetOffset(ref coords, source, AnimatorPartType.Unit, localSpaceOffset, unitSize.x, unitSize.y);
                    
                    return true;
                case GameEntityType.Building:
                    EntityMutableModel entityMutableModel = EntityService.GetInstance(source.ID);
                    if (entityMutableModel == null)
                    {
                        return false;
                    }
                    EntityViewImmutableModel viewDescription = this.EntityService.GetEntityViewDescriptionByType(entityType);

                    Coordinate buildingTopLeftCoordinates = GameEntityService.GetCoordinatePosition(source);
                    buildingTopLeftCoordinates += new Coordinate(viewDescription.Size, viewDescription.Size);
                    coords = MapService.GetPosition(buildingTopLeftCoordinates);
                    
                    GetOffset(ref coords, source, AnimatorPartType.Gun, localSpaceOffset);
                    
                    return true;
                    
                case GameEntityType.None:
                    coords = Vector3.one;
                    return false;
                default:
                    coords = Vector3.one;
                    return false;
            }
        }

        /// <summary>
        /// The entity's animator part and the look direction pick an animation direction. When the
        /// part is missing or no direction is found, key index 1 without flip is used. One offset
        /// for that direction's order is mirrored on X when the direction flips. Each axis is then
        /// scaled by 1 + |1 − scale|: scale 0.5 gives 1.5 and scale 2 gives 2, so any size other
        /// than 1 enlarges the offset. Returns true on every path.
        /// </summary>
        private bool GetOffset(ref Vector3 coords, GameEntity gameEntity, AnimatorPartType partType, Vector3 worldLookRotation, float scaleX = 1 , float scaleY = 1 )
        {
            GameEntityView gameEntityView = GameEntityViews.FindByKey(gameEntity);
            AnimatorPart unitAnimatorPart = gameEntityView.GetAnimationPartByType(partType);
            global::core.spriteanimations.AnimationDirection animationDirection;
            if (unitAnimatorPart == null || !SpriteAnimiations.GetAnimationDirection(unitAnimatorPart.KeyIndex, unitAnimatorPart.HostOffset, worldLookRotation, out animationDirection))
            {
                animationDirection = new global::core.spriteanimations.AnimationDirection(keyIndex: 1, flipX: false);
            }
            ProjectileOffsetData buildingProjectileOffsetData = BuildingProjectileOffsetDatas.GetByOwner(gameEntityView.EntityType);

            var offsets = buildingProjectileOffsetData.TryGet(animationDirection.Order).GetRandom(Vector2.zero);
            float flippedOffsetX = (animationDirection.FlipX) ? -offsets.x : offsets.x;
            float scaleOffsetX = 1 + Mathf.Abs(1 - scaleX);
            float scaleOffsetY = 1 + Mathf.Abs(1 - scaleY);
            float scaledOffsetX = flippedOffsetX * scaleOffsetX;
            float scaledOffsetY = offsets.y * scaleOffsetY;
            coords += new Vector3(scaledOffsetX, scaledOffsetY, 0);
            return true;
        }

        /// <summary>
        /// Treats a center at exactly the world origin as no position.
        /// </summary>
        protected bool GetTargetWorldPosition(GameEntity source, out Vector3 coords)
        {
            coords = GameEntityService.GetCenterWorldPosition(source);
            return !coords.Equals(Vector3.zero);
        }

        /// <summary>
        /// Returns false when the entity's center coordinate is empty.
        /// </summary>
        protected bool GetTargetCoordinates(GameEntity source, out Coordinate coords)
        {
            coords = GameEntityService.GetCenterCoordinatePosition(source);
            return !coords.IsEmpty;
        }
    }
}
