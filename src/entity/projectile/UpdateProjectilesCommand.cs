/*
 * Each Execute moves every tracked projectile one step through None, Spawning, Travelling,
 * Destructing, Destroyed and removal. Only Travelling can last several calls. It waits for the
 * damage time, and for Dynamic projectiles it refreshes the landing point from the target's
 * current position on each call. Removals are collected during the scan and applied after it, and
 * ProjectilesUpdatedSignal is dispatched at the end.
 */
using System;
using System.Collections.Generic;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.core;
using jalnemex.strategy.scene.map;
using UnityEngine;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.projectile
{
    public class UpdateProjectilesCommand : Command
    {
        [Inject]
        public EntityService EntityService { get; set; }
        
        [Inject]
        public ProjectileService ProjectileService { get; set; }
        
        [Inject]
        public ProjectilesUpdatedSignal ProjectilesUpdatedSignal { get; set; }
        
        [Inject]
        public ICrudRepository<ProjectileMutableModel>  ProjectileMutableModels { get; set; }

        [Inject]
        public IReadOnlyRepository<ProjectileImmutableModel>  ProjectileImmutableModels { get; set; }

        [Inject]
        public ICrudRepository<UnitRuntimeData>  UnitRuntimeDatas { get; set; }
        
        [Inject]
        public MapService MapService { get; set; }
        
        public override void Execute()
        {
            // Reading the clock once gives every projectile the same reference time in this pass.
            DateTime now = DateTime.Now;
            List<ProjectileMutableModel> toRemove = ListPool<ProjectileMutableModel>.Allocate();
            // With a damage time already due, a new projectile becomes Spawning on the first call
            // and Travelling on the second. It becomes Destructing on the third call, Destroyed on
            // the fourth, and is removed on the fifth.
            for (int i = 0; i < ProjectileMutableModels.Count(); i++)
            {
                ProjectileMutableModel projectileMutableModel = ProjectileMutableModels[i];
                switch (projectileMutableModel.StateType)
                {
                    case ProjectileStateType.None:
                        projectileMutableModel.StateType = ProjectileStateType.Spawning;
                        break;
                    case ProjectileStateType.Spawning:
                        projectileMutableModel.StateType = ProjectileStateType.Travelling;
                        break;
                    case ProjectileStateType.Travelling:
                        ProjectileImmutableModel projectileImmutableModel = ProjectileImmutableModels.GetByID(projectileMutableModel.EntityID);

                        switch (projectileImmutableModel.DestinationType)
                        {
                            case ProjectileDestinationType.Dynamic:
                                Vector2 coordinates = Vector2.down;
                                // When the target is gone or its position cannot be found,
                                // TargetCoordinates keeps its last value, so the projectile lands
                                // at the last known point.
                                if (!projectileMutableModel.Target.IsEmpty && GetCoordinates(projectileMutableModel.Target, ref coordinates))
                                {
                                    projectileMutableModel.TargetCoordinates = MapService.GetPosition(coordinates);
                                }
                                break;
                            case ProjectileDestinationType.Static:
                                break;
                        }
                        
                        if (now >= projectileMutableModel.DamageTimestamp)
                        {
                            projectileMutableModel.StateType = ProjectileStateType.Destructing;
                        }
                        break;
                    case ProjectileStateType.Destructing:
                        projectileMutableModel.StateType = ProjectileStateType.Destroyed;
                        break;
                    case ProjectileStateType.Destroyed:
                        // Removal waits until the loop ends, so the repository being indexed does
                        // not change during the scan.
                        toRemove.Add(projectileMutableModel);
                        break;
                    default:
                        // Any state outside the five handled ones throws.
                        throw new ArgumentOutOfRangeException();
                }
            }
            for (int i = 0; i < toRemove.Count; i++)
            {
                ProjectileMutableModel projectileMutableModel = toRemove[i];
                ProjectileService.Return(ref projectileMutableModel);
            }
            ListPool<ProjectileMutableModel>.Free(ref toRemove);
            ProjectilesUpdatedSignal.Dispatch();
        }

        /// <summary>
        /// Gives a unit's runtime grid coordinate or a building's view center as a Vector2. Returns
        /// false for missing units or buildings, map tiles and other types, and the caller then
        /// keeps its previous target point.
        /// </summary>
        protected bool GetCoordinates(GameEntity source, ref Vector2 coords)
        {
            coords = Vector2.zero;
            switch (source.Type)
            {
                case GameEntityType.Unit:
                    UnitRuntimeData unitRuntimeData = UnitRuntimeDatas.GetByID(source.ID);
                    if (unitRuntimeData == null)
                    {
                        return false;
                    }
                    coords = Coordinate.ToVector2(unitRuntimeData.Coordinate);
                    return true;
                case GameEntityType.Building:
                    EntityMutableModel entityMutableModel = EntityService.GetInstance(source.ID);
                    if (entityMutableModel == null)
                    {
                        return false;
                    }
                    coords = this.EntityService.GetViewCenterCoordinates(source.ID);
                    return true;
                case GameEntityType.MapTile:
                case GameEntityType.None:
                    coords = Vector2.one;
                    return false;
                default:
                    coords = Vector2.one;
                    return false;
            }
        }
    }
}
