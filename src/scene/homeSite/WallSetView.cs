/*
 * Registers the WallView of each entity object it receives and reparents that object under this
 * view. Per-entity models then show or hide each wall's left and down sides from their neighbor
 * flags.
 */
using System.Collections.Generic;
using jalnemex.strategy.scene;
using jalnemex.strategy.entity.wall;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite {
    public class WallSetView : View, IEntityComponentSetView {
        /// <summary>
        /// Created in Awake; any call before Awake hits a null dictionary.
        /// </summary>
        private Dictionary<int, WallView> _wallViews;

        protected override void Awake() {
            this._wallViews = new Dictionary<int, WallView>();
        }

        public void ExtractEntityComponentViewFromEntityGameObject(int entityID, GameObject entityGameObject) {
            var wallView = entityGameObject.GetComponent<WallView>();
            if (wallView != null) {
                if (this._wallViews.ContainsKey(entityID)) {
                    this._wallViews[entityID] = wallView;
                }
                else {
                    this._wallViews.Add(entityID, wallView);
                }

                entityGameObject.transform.SetParent(transform);
            }
        }

        /// <summary>
        /// Every dictionary entry is applied in turn.
        /// </summary>
        public void UpdateWallViews(Dictionary<int, WallViewMutableModel> wallViewInstances) {
            foreach (var ins in wallViewInstances) {
                UpdateWallView(ins.Key, ins.Value);    
            }
        }

        /// <summary>
        /// A null model hides both sides, as with no neighbors, and unknown IDs are skipped; e.g. a
        /// neighbor on the left only gives SetSideVisibility(true, false).
        /// </summary>
        internal void UpdateWallView(int entityID, WallViewMutableModel wallViewMutableModel) {
            if (this._wallViews.ContainsKey(entityID)) {
                if (wallViewMutableModel != null) {
                    this._wallViews[entityID].SetSideVisibility(wallViewMutableModel.HasNeighborLeft, wallViewMutableModel.HasNeighborDown);
                }
                else {
                    this._wallViews[entityID].SetSideVisibility(false, false);
                }
            }
        }

        public void RemoveWallView(int entityID) {
            if (this._wallViews.ContainsKey(entityID)) {
                var wallView = this._wallViews[entityID];
                this._wallViews.Remove(entityID);

                // Destroys the WallView component, not its GameObject.
                Destroy(wallView);
            }
        }
        
        public void Clear() {}
    }
}
