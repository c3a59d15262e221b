/*
 * Gives access to projectile state and definitions. Mutable projectiles live in one repository:
 * Get creates and registers a model, Return removes it, and GetEffectReadyProjectiles selects the
 * ones in Destructing. Definitions are found by the EntityType that owns them, and effects by
 * level. GetTriggerRange chains an attacker's offence data through to its projectile's effect.
 */
using System;
using System.Collections.Generic;
using jalnemex.core.collections;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.ai.targeting;
using jalnemex.strategy.core;
using UnityEngine;

namespace jalnemex.strategy.entity.projectile
{
    public class ProjectileService 
    {
    
                                                            
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public ICrudRepository<ProjectileMutableModel> ProjectileMutableModels { get; set; }
        
        [Inject]
        public IResourceProvider ResourceProvider { get; set; }
        
        [Inject]
        public IComponentRepository<ProjectileImmutableModel, EntityType> ProjectileImmutableModels { get; set; }
        
        [Inject]
        public IComponentRepository<OffenceData,EntityType 
        > OffenceDatas { get; set; }

        /// <summary>
        /// Any state other than None or Destroyed counts as alive, and a null model does not.
        /// </summary>
        public bool IsAlive(ProjectileMutableModel mutableModel)
        {
            return !(mutableModel == null ||
                     mutableModel.StateType == ProjectileStateType.None ||
                     mutableModel.StateType == ProjectileStateType.Destroyed);
        }

        public ProjectileImmutableModel GetDescription(EntityType entityType)
        {
            return ProjectileImmutableModels.GetByOwner(entityType);
        }

        /// <summary>
        /// Appends without clearing, so entries already in the buffer remain. Returns whether at
        /// least one Destructing projectile was added.
        /// </summary>
        public bool GetEffectReadyProjectiles(IList<ProjectileMutableModel> buffer)
        {
            bool isAnyReady = false;
            for (int i = 0; i < ProjectileMutableModels.Count(); i++)
            {
                ProjectileMutableModel projectileMutableModel = ProjectileMutableModels[i];
                if (projectileMutableModel.StateType == ProjectileStateType.Destructing)
                {
                    isAnyReady = true;
                    buffer.Add(projectileMutableModel);
                }
            }
            return isAnyReady;
        }

        /// <summary>
        /// ProjectileEffects maps a level to its effect, and TryGet looks up that key.
        /// </summary>
        public IProjectileEffect GetEffectByLevel(ProjectileImmutableModel model, int level)
        {
            return model.ProjectileEffects.TryGet(level);
        }

        public ProjectileDamageEffect GetDamageEffect(ProjectileImmutableModel model, int level)
        {
            return GetEffectByLevel(model, level) as ProjectileDamageEffect;
        }

        /// <summary>
        /// Takes the entry with the highest level key.
        /// </summary>
        public IProjectileEffect GetMaxLevelEffect(ProjectileImmutableModel projectileImmutableModel)
        {
            IProjectileEffect projectileEffect = projectileImmutableModel.ProjectileEffects.GetByMaxKey();
            return projectileEffect;
        }

        /// <summary>
        /// The model is registered before the caller fills in its fields, so it already appears in
        /// repository scans.
        /// </summary>
        public ProjectileMutableModel Get()
        {
            ProjectileMutableModel projectileMutableModel = new ProjectileMutableModel();
            ProjectileMutableModels.Add(projectileMutableModel);
            return projectileMutableModel;
        }

        public void Return(ref ProjectileMutableModel projectile)
        {
            ProjectileMutableModels.Remove(projectile);
        }

        /// <summary>
        /// The attacker's offence data gives its projectile type, whose definition gives the effect
        /// at the given level. Returns null if any step is missing or if the effect has no trigger
        /// range.
        /// </summary>
        public IHaveTriggerRange GetTriggerRange(EntityType entityType, int level)
        {
            OffenceData offenceData = OffenceDatas.GetByOwner(entityType);
            if (offenceData == null)
            {
                return null;
            }

            EntityType projectileType = offenceData.ProjectileType;
            ProjectileImmutableModel projectileImmutableModel = ProjectileImmutableModels.GetByOwner(projectileType);
            if (projectileImmutableModel == null)
            {
                return null;
            }

            IHaveTriggerRange projectileEffect = projectileImmutableModel.ProjectileEffects.TryGet(level) as IHaveTriggerRange;
            if (projectileEffect == null)
            {
                return null;
            }

            return projectileEffect;
        }

        /// <summary>
        /// Builds a new list of the 22 projectile entity types on each call, so callers may change
        /// it.
        /// </summary>
        public List<EntityType> GetProjectileTypes()
        {
            return new List<EntityType>
            {
                EntityType.TurretShot,
                EntityType.SniperShot,
                EntityType.Mine,
                EntityType.AirShot,
                EntityType.Fireball,
                EntityType.Rocket,
                EntityType.OilExplosion,
                EntityType.GraveExplosion,
                EntityType.SparkExplosion,
                EntityType.NapalmExplosion,
                EntityType.Lightning,
                EntityType.LightningCloud,
                EntityType.GunnerShot,
                EntityType.GoliathHit,
                EntityType.ThiefHit,
                EntityType.BomberExplosion,
                EntityType.AviatorShot,
                EntityType.AirBomberExplosion,
                EntityType.MineLauncherShot,
                EntityType.SniperTowerShot,
                EntityType.FlameThrowerUnitHit,
                EntityType.RocketLauncherUnitHit
            };
        }
    }
}
