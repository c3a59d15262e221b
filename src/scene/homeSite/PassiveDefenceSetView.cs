/*
 * Holds the PassiveDefenceView of each entity object handed to it and plays appear or disappear
 * animations on request. Extraction reparents matching objects under this view. Removal drops the
 * map entry and destroys the component, while Clear only drops entries.
 */
using System.Collections.Generic;
using jalnemex.core.extensions;
using jalnemex.strategy.entity.defence;
using jalnemex.strategy.scene;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite {
    public class PassiveDefenceSetView : BaseComponentSetView {
        /// <summary>
        /// Created in Awake; any call before Awake hits a null dictionary.
        /// </summary>
        private Dictionary<int, PassiveDefenceView> _defenceViews;

        protected override void Awake() {
            base.Awake();
            this._defenceViews = new Dictionary<int, PassiveDefenceView>();
        }
        
        /// <summary>
        /// The indexer overwrites an existing ID's view instead of throwing.
        /// </summary>
        public override void ExtractEntityComponentViewFromEntityGameObject(int entityID, GameObject entityGameObject) {
            var passiveDefenceView = entityGameObject.GetComponent<PassiveDefenceView>();
            if (passiveDefenceView != null) {
                this._defenceViews[entityID] = passiveDefenceView;
                entityGameObject.transform.SetParent(transform);
            }
        }
        
        /// <summary>
        /// Only forgets the views; the objects themselves are destroyed by EntitySetView.Clear,
        /// which HomeSiteEntitySetView runs first.
        /// </summary>
        public override void Clear() {
            this._defenceViews.Clear();
        }

        public void RemovePassiveDefenceView(int entityID) {
            if (this._defenceViews.ContainsKey(entityID)) {
                var passiveDefenceView = this._defenceViews[entityID];
                this._defenceViews.Remove(entityID);

                Destroy(passiveDefenceView);
            }
        }

        public void SetVisible(int gameEntityId, bool visible) {
            PassiveDefenceView view = _defenceViews.TryGet(gameEntityId);

            if (view == null) {
                return;
            }

            // The first Animator on the view or its children is used; with none, or with an
            // unknown ID, the call does nothing.
            Animator animator = view.GetComponentInChildren<Animator>();
            if (animator == null) {
                return;
            }

            if (visible) {
                animator.Play("appear");
            }
            else {
                animator.Play("disappear");
            }
        }
        
        public void SetAttack(int attackerId, Vector3 selfPosition, Vector3 targetPosition) {
            
        }
    }
}
