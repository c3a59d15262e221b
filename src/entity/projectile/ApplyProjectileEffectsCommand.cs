/*
 * Applies the effects of projectiles that are in the Destructing state. Execute gets those
 * projectiles from ProjectileService and looks up each one's effect for its level. It then tries
 * the effect handlers in turn, and the first handler whose effect type matches does the work. A
 * damage effect hits either the tracked target alone or every entity that an area query finds
 * around the landing point. Its damage is scaled by research and by per-target-type multipliers. A
 * spring-trap effect spends a housing-space capacity on the units in the area.
 */
using System;
using System.Collections.Generic;
using jalnemex.core;
using jalnemex.core.collections;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.ai;
using jalnemex.strategy.ai.targeting;
using jalnemex.strategy.army;
using jalnemex.strategy.core;
using jalnemex.strategy.entity.health;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using UnityEngine;

namespace jalnemex.strategy.entity.projectile
{
    public class ApplyProjectileEffectsCommand : strange.extensions.command.impl.Command
    {
        [Inject]
        public ProjectileService ProjectileService { get; set; }

        [Inject]
        public DamageEntitySignal DamageEntitySignal { get; set; }

        [Inject]
        public IReadOnlyRepository<ProjectileImmutableModel> ProjectileImmutableModels { get; set; }

        [Inject]
        public IAttackService AttackService { get; set; }

        [Inject]
        public ResearchService ResearchService { get; set; }

        [Inject]
        public GameEntityService GameEntityService { get; set; }

        [Inject]
        public MapService MapService { get; set; }

        [Inject]
        public ShakeCameraSignal ShakeCameraSignal { get; set; }

        public override void Execute()
        {
            List<ProjectileMutableModel> buffer = ListPool<ProjectileMutableModel>.Allocate();
            // Appends the projectiles now in Destructing. UpdateProjectilesCommand keeps a
            // projectile in that state for one of its Execute calls and then moves it to
            // Destroyed.
            ProjectileService.GetEffectReadyProjectiles(buffer);
            for (int i = 0; i < buffer.Count; i++)
            {
                ProjectileMutableModel projectileMutableModel = buffer[i];
                // EntityID holds the definition's ID, which SpawnProjectileCommand copies from
                // projectileData.ID.
                ProjectileImmutableModel projectileData = ProjectileImmutableModels.GetByID(projectileMutableModel.EntityID);
                // If this lookup yields null, each handler's type cast below also yields null, and
                // the projectile applies nothing.
                IProjectileEffect projectileEffect = ProjectileService.GetEffectByLevel(projectileData, projectileMutableModel.Level);

                // The || chain short-circuits, so at most one handler acts on each projectile.
                // TryDamage and TrySpringTrap each return false only when the effect is not their
                // own type.
                bool effectApplied = TryDamage(                       projectileEffect, projectileMutableModel, projectileData) ||
                                     TrySpringTrap( projectileEffect, projectileMutableModel, projectileData) ||
                                     TryHeal(       projectileEffect, projectileMutableModel);

                // Only MineLauncherShot projectiles shake the camera, and only when an effect was
                // applied.
                if (effectApplied && projectileData.Type == EntityType.MineLauncherShot)
                {
                    ShakeCameraSignal.Dispatch();
                }
            }
            ListPool<ProjectileMutableModel>.Free(ref buffer);
        }

        /// <summary>
        /// Clears the altitude bits from the target's TargetType before looking it up in the
        /// source's Multipliers. One entry therefore covers a target type at any altitude. Returns
        /// false when no entry exists, and callers then leave the damage unchanged.
        /// </summary>
        protected bool GetDamageMultiplier(GameEntity source, GameEntity target, out float multiplier)
        {
            OffenceData offenceData = GameEntityService.GetOffenceData(source);
            TargetData targetData = GameEntityService.GetTargetData(target);
            TargetType highBitsTarget = targetData.TargetType & ~TargetType.AnyAltitude;
            return offenceData.Multipliers.TryGetValue(highBitsTarget, out multiplier);
        }

        [Inject]
        public EntityHealthService EntityHealthService { get; set; }

        /// <summary>
        /// Base damage is the effect's Value, which ResearchService raises only when the source is
        /// a unit. A Dynamic projectile with a SingleTarget effect hits its tracked Target alone.
        /// Every other combination hits all entities that GetAoeTargets finds. Returns true for any
        /// damage effect, even when nothing was hit.
        /// </summary>
        protected bool TryDamage(IProjectileEffect projectileEffect, ProjectileMutableModel projectileMutableModel, ProjectileImmutableModel projectileData)
        {
            ProjectileDamageEffect projectileDamageEffect = projectileEffect as ProjectileDamageEffect;
            if (projectileDamageEffect == null)
            {
                return false;
            }
            float damageValue = projectileDamageEffect.Value;
            GameEntity source = projectileMutableModel.Source;
            if (source.Type == GameEntityType.Unit)
            {
                damageValue = ResearchService.GetIncreasedDamage(damageValue, GameEntityService.GetEntityType(source));
            }
            if (projectileData.DestinationType == ProjectileDestinationType.Dynamic && projectileDamageEffect.DamageType == DamageType.SingleTarget)
            {
                GameEntity target = projectileMutableModel.Target;
                float multiplier;

                if (GetDamageMultiplier(source, target, out multiplier))
                {
                    damageValue *= multiplier;
                }

                DealDamage(target, damageValue);
            }
            else
            {
                List<GameEntity> targets = ListPool<GameEntity>.Allocate();
                GetAoeTargets(projectileDamageEffect, projectileMutableModel, targets);
                for (int i = 0; i < targets.Count; i++)
                {
                    GameEntity target = targets[i];
                    // Each target starts from the same base value, so multipliers never compound
                    // across targets. With a base of 100, a target whose type has a 1.5 multiplier
                    // takes 150, while a target type with no entry takes 100.
                    float targetDamage = damageValue;
                    float multiplier;

                    if (GetDamageMultiplier(source, target, out multiplier))
                    {
                        targetDamage *= multiplier;
                    }

                    DealDamage(target, targetDamage);
                }

                ListPool<GameEntity>.Free(ref targets);
            }
            return true;
        }

        /// <summary>
        /// Sends damage only to a living target. For a dead target it sends nothing and returns
        /// false.
        /// </summary>
        protected bool DealDamage(GameEntity target, float damageValue)
        {
            if (!EntityHealthService.IsAlive(target))
            {
                return false;
            }

            DamageEntitySignal.Dispatch(target, damageValue);
            return true;
        }

        protected bool TryHeal(IProjectileEffect projectileEffect, ProjectileMutableModel projectileMutableModel)
        {
            return false;
        }

        /// <summary>
        /// Gathers area targets, keeps only those with UnitData, and sorts them with
        /// UnitDataHousingSpaceComparer. It then spends SpringCapacity on them in that order and
        /// dispatches 9001 damage to each unit it takes. Unlike DealDamage, it makes no alive
        /// check.
        /// </summary>
        protected bool TrySpringTrap(IProjectileEffect projectileEffect, ProjectileMutableModel projectileMutableModel, ProjectileImmutableModel projectileData)
        {
            ProjectileSpringTrapEffect projectileDamageEffect = projectileEffect as ProjectileSpringTrapEffect;
            if (projectileDamageEffect == null)
            {
                return false;
            }
            GameEntity target = projectileMutableModel.Target;
            float springCapacity = projectileDamageEffect.SpringCapacity;
            List<GameEntity> targets = ListPool<GameEntity>.Allocate();
            List<UnitData> units = ListPool<UnitData>.Allocate();
            GetAoeTargets(projectileDamageEffect, projectileMutableModel, targets);
            // Walking backwards lets RemoveAt drop non-units without shifting entries not yet
            // visited. Insert(0) then keeps units in the same order as the surviving targets, so
            // units[k] belongs to targets[k].
            for (int i = targets.Count - 1; i >= 0; i--)
            {
                GameEntity gameEntity = targets[i];
                UnitData unitData = GameEntityService.GetUnitData(gameEntity);
                if (unitData != null) units.Insert(0, unitData);
                else targets.RemoveAt(i);
            }
            UnitData[] sortedUnits = units.ToArray();
            GameEntity[] sortedTargets = targets.ToArray();
            // This two-array overload reorders sortedTargets together with its keys, so each unit
            // stays paired with its entity.
            Array.Sort(sortedUnits, sortedTargets, UnitDataHousingSpaceComparer.Default);
           
            for (int i = 0; i < sortedUnits.Length; i++)
            {
                UnitData unitData = sortedUnits[i];
                // Capacity must be strictly greater than the housing space, and the loop stops at
                // the first unit that does not fit. With capacity 10 and housing spaces 3, 4 and
                // 5: 10 > 3 leaves 7, 7 > 4 leaves 3, and 3 > 5 fails, so two units are hit.
                if (springCapacity > unitData.HousingSpace)
                {
                    GameEntity gameEntity = sortedTargets[i];
                    DamageEntitySignal.Dispatch(gameEntity, 9001f);
                    springCapacity -= unitData.HousingSpace;
                }
                else
                {
                    break;
                }
            }

            ListPool<UnitData>.Free(ref units);
            ListPool<GameEntity>.Free(ref targets);
            return true;
        }

        /// <summary>
        /// Appends to targets without clearing it. The query is centered on the map coordinate of
        /// the landing point. Unit sources query buildings and building sources query units; for
        /// any other source type, nothing is requested or added.
        /// </summary>
        protected void GetAoeTargets(IHaveEffectRadius projectileEffect, ProjectileMutableModel projectileMutableModel, List<GameEntity> targets)
        {
            Coordinate targetCoordinates = MapService.GetCoordinateFromWorldPosition(projectileMutableModel.TargetCoordinates);
            List<TargetReponse> buffer = ListPool<TargetReponse>.Allocate(); 
            TargetRequest filterRequest = new TargetRequest
            {
                LimitCount = -1,
                MovementMask = MovementMask.None,
                OffencePosition = targetCoordinates,
                Filter = GetFilter(projectileMutableModel.Source, projectileMutableModel.Target, projectileEffect.EffectRadius)
            };
            switch (projectileMutableModel.Source.Type)
            {
                case GameEntityType.Unit:
                    AttackService.RequestAoeBuildingTargets(filterRequest, buffer);
                    break;
                case GameEntityType.Building:
                    AttackService.RequestUnitTargets(filterRequest, buffer);
                    break;
            }
            
            for (int i = 0; i < buffer.Count; i++)
            {
                TargetReponse targetReponse = buffer[i];
                targets.Add(targetReponse.Target);
            }
            ListPool<TargetReponse>.Free(ref buffer);
        }

        /// <summary>
        /// Starts from the target types the source may attack. When a target exists, the XOR
        /// removes the altitude bits set in the offence type and the OR adds the target's altitude
        /// bits. The area therefore reaches only entities at the aimed-at target's altitude, within
        /// the given radius.
        /// </summary>
        protected IFilter<TargetReponse> GetFilter(GameEntity source, GameEntity target, float distance)
        {
            OffenceData offenceData = GameEntityService.GetOffenceData(source);
            TargetType targetType = offenceData.TargetType;
            if (!target.IsEmpty)
            {
                TargetData targetData = GameEntityService.GetTargetData(target);
                TargetType targetAltitude = targetData.TargetType & TargetType.AnyAltitude;
                TargetType offenceAltitude = targetType & TargetType.AnyAltitude;
                targetType ^= offenceAltitude;
                targetType |= targetAltitude;
            }
            DistanceAndTypeTargetSelector distanceAndTypeTargetSelector = DistanceAndTypeTargetSelector.Default;
            distanceAndTypeTargetSelector.MaxDistance = distance;
            distanceAndTypeTargetSelector.MinDistance = -1f;
            distanceAndTypeTargetSelector.TargetType = targetType;
            
            return distanceAndTypeTargetSelector;
        }
    }
}
