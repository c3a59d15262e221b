/*
 * Turns battle signals about buildings into visual changes on their views. Each handler looks up
 * the view in the building view repository by GameEntity key, then changes the view's pattern or
 * queues a one-shot animation. Every listener added in OnRegister is removed in OnRemove. Handlers
 * that receive a GameEntity first drop any entity that is not a building.
 */
namespace jalnemex.strategy.buildings
{
    using System;
    using core;
    using jalnemex.core.repositories;
    using global::core.spriteanimations;
    using entity.health;
    using entity.projectile;
    using entity.stealth;
    using entity.wall;
    using strange.extensions.mediation.impl;
    using UnityEngine;

    public class BuildingBattleMediator : Mediator
    {
        [Inject]
        public BuildingViewLayer BuildingViewLayer { get; set; }

        
        [Inject]
        public IUnindexedComponentRepository<GameEntityView, GameEntity> BuildingViews { get; set; }

        [Inject]
        public EntityDestroyingSignal EntityDestroyingSignal { get; set; }

        [Inject]
        public SpawnedProjectileSignal SpawnedProjectileSignal { get; set; }
        
        [Inject]
        public strategy.ai.SetEntityAttackSignal SetEntityAttackSignal { get; set; }

        [Inject]
        public strategy.ai.SetEntityVisibleSignal SetEntityVisibleSignal { get; set; }

        [Inject]
        public EntityVisibilityChangedSignal EntityVisibilityChangedSignal { get; set; }

        /// <summary>
        /// Every listener added here is removed one for one in OnRemove, so the mediator stops
        /// reacting once it is removed.
        /// </summary>
        public override void OnRegister()
        {
            EntityDestroyingSignal.AddListener(OnEntityDestroyed);
            SetEntityVisibleSignal.AddListener(OnSetVisible);
            SetEntityAttackSignal.AddListener(OnEntityAttack);
            SpawnedProjectileSignal.AddListener(OnSpawnedProjectileSignal);
            EntityVisibilityChangedSignal.AddListener(OnEntityVisibilityChanged);
        }

        /// <summary>
        /// This handler receives a bare building ID, so the key is rebuilt with GameEntity.Building
        /// before the lookup. True restores the Idle pattern and false applies the Invisible
        /// pattern.
        /// </summary>
        private void OnEntityVisibilityChanged(int buildingID, bool state)
        {
            GameEntityView view = BuildingViews.FindByKey(GameEntity.Building(buildingID));
            view.SetPattern(state? AnimatorPartSettings.Idle : AnimatorPartSettings.Invisible);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            EntityDestroyingSignal.RemoveListener(OnEntityDestroyed);
            SetEntityVisibleSignal.RemoveListener(OnSetVisible);
            SetEntityAttackSignal.RemoveListener(OnEntityAttack);
            SpawnedProjectileSignal.RemoveListener(OnSpawnedProjectileSignal);
            EntityVisibilityChangedSignal.RemoveListener(OnEntityVisibilityChanged);
        }

        
        /// <summary>
        /// A destroyed building is switched to the Rubble pattern, and then a one-shot Idle
        /// animation is queued on it. Views that can no longer be found are skipped.
        /// </summary>
        private void OnEntityDestroyed(GameEntity gameEntity)
        {
            if (gameEntity.Type != GameEntityType.Building)
                return;

            var view = BuildingViews.FindByKey(gameEntity);
            if (view == null)
                return;
            view.SetPattern(AnimatorPartSettings.Rubble);
            view.SetAnimationRequest(AnimationRequest.Once(AnimationType.Idle), true);
        }

        /// <summary>
        /// Plays the attack animation once on the attacking building's view; attacks by other
        /// entity types are ignored here.
        /// </summary>
        private void OnEntityAttack(ai.EntitySetAttackInfo obj)
        {
            var attacker = obj.Attacker;
            if (attacker.Type != GameEntityType.Building)
                return;

            var attackerView = BuildingViews.FindByKey(attacker);
            attackerView.SetAnimationRequest(AnimationRequest.Once(AnimationType.Attack));
        }

        private void OnSpawnedProjectileSignal(ProjectileMutableModel projectileMutableModel)
        {
            GameEntity source = projectileMutableModel.Source;
            if (source.Type != GameEntityType.Building)
                return;

            var sourceView = BuildingViews.FindByKey(source);
            if (sourceView == null)
                return;
        }


        /// <summary>
        /// Maps the visibility flag to a one-shot Appear or Disappear animation on the building's
        /// view; for example, Visible false queues Disappear.
        /// </summary>
        private void OnSetVisible(ai.EntityVisibilityInfo entityVisibilityInfo)
        {
            if (entityVisibilityInfo.GameEntity.Type != GameEntityType.Building)
                return;

            var unitID = entityVisibilityInfo.GameEntity;

            GameEntityView unitView = BuildingViews.FindByKey(unitID);
            if (unitView == null)
                return;

            string request = entityVisibilityInfo.Visible ? AnimationType.Appear : AnimationType.Disappear;
            unitView.SetAnimationRequest(AnimationRequest.Once(request));
        }
    }
}
