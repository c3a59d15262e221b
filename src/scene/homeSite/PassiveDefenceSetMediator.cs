/*
 * Connects scene signals to PassiveDefenceSetView. Visibility changes and attacks coming from
 * building entities are forwarded by entity ID, and removal of an entity view drops its passive
 * defence view. Listeners are added in OnRegister and taken off in OnRemove, so the view receives
 * nothing outside that window.
 */
using jalnemex.strategy.ai;
using jalnemex.strategy.scene;
using jalnemex.strategy.core;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite {
    public class PassiveDefenceSetMediator : Mediator {
        [Inject] public PassiveDefenceSetView View { get; set; }
        [Inject] public EntityViewRemovedSignal EntityViewRemovedSignal { get; set; }
        [Inject] public SetEntityVisibleSignal SetEntityVisibleSignal { get; set; }
        [Inject] public SetEntityAttackSignal SpawnProjectileSignal { get; set; }
        [Inject] public GameEntityService GameEntityService { get; set; }
        
        public override void OnRegister() {
            this.EntityViewRemovedSignal.AddListener(HandleEntityRemovedSignal);
            this.SetEntityVisibleSignal.AddListener(this.OnSetVisible);
            this.SpawnProjectileSignal.AddListener(this.OnSpawnProjectile);
        }

        /// <summary>
        /// Entities of any type other than Building are ignored, so only buildings get appear or
        /// disappear animations here.
        /// </summary>
        private void OnSetVisible(EntityVisibilityInfo entityVisibilityInfo) {
            if(entityVisibilityInfo.GameEntity.Type != GameEntityType.Building)
                return;
            
            int gameEntityId = entityVisibilityInfo.GameEntity.ID;
            this.View.SetVisible(gameEntityId, entityVisibilityInfo.Visible);
        }
        
        /// <summary>
        /// Only building attackers are forwarded; both positions are world-space centers from
        /// GameEntityService.
        /// </summary>
        private void OnSpawnProjectile(EntitySetAttackInfo interactionEntity) {
            if(interactionEntity.Attacker.Type != GameEntityType.Building)
                return;

            Vector3 targetPosition = this.GameEntityService.GetCenterWorldPosition(interactionEntity.Target);
            Vector3 selfPosition = this.GameEntityService.GetCenterWorldPosition(interactionEntity.Attacker);
            
            View.SetAttack(interactionEntity.Attacker.ID, selfPosition, targetPosition);
        }
        
        /// <summary>
        /// Must remove exactly the delegates added in OnRegister, or the signals would keep calling
        /// into a removed mediator.
        /// </summary>
        public override void OnRemove() {
            this.EntityViewRemovedSignal.RemoveListener(HandleEntityRemovedSignal);
            this.SetEntityVisibleSignal.RemoveListener(this.OnSetVisible);
            this.SpawnProjectileSignal.RemoveListener(this.OnSpawnProjectile);
        }


        private void HandleEntityRemovedSignal(int entityID) {
            View.RemovePassiveDefenceView(entityID);
        }
    }
}
