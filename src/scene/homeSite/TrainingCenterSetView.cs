/*
 * Registers the TrainingCenterView on each entity object passed to it, reparents that object under
 * this view and switches the working state of one or all registered centers.
 */
using System.Collections.Generic;
using jalnemex.strategy.scene;
using jalnemex.strategy.entity.trainingCenter;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite {
    public class TrainingCenterSetView : View, IEntityComponentSetView {
        private readonly Dictionary<int, TrainingCenterView> _trainingCenterViews = new Dictionary<int, TrainingCenterView>();

        public void ExtractEntityComponentViewFromEntityGameObject(int entityID, GameObject entityGameObject) {
            var trainingCenterView = entityGameObject.GetComponent<TrainingCenterView>();
            if (trainingCenterView != null) {
                if (this._trainingCenterViews.ContainsKey(entityID)) {
                    this._trainingCenterViews[entityID] = trainingCenterView;
                }
                else {
                    this._trainingCenterViews.Add(entityID, trainingCenterView);
                }

                entityGameObject.transform.SetParent(transform);
            }
        }

        /// <summary>
        /// Unknown IDs are ignored.
        /// </summary>
        public void SetWorking(int entityID, bool state) {
            if (this._trainingCenterViews.ContainsKey(entityID)) {
                this._trainingCenterViews[entityID].SetWorking(state);
            }
        }
        /// <summary>
        /// Applies one flag to every registered center; the loop only reads the dictionary, so
        /// calling the per-ID overload inside it leaves the enumeration intact.
        /// </summary>
        public void SetWorking(bool state) {
            foreach (var viewKV in this._trainingCenterViews) {
                var entityID = viewKV.Key;
                this.SetWorking(entityID, state);
            }
        }

        public void RemoveTrainingCenterView(int entityID) {
            if (this._trainingCenterViews.ContainsKey(entityID)) {
                var trainingCenterView = this._trainingCenterViews[entityID];
                this._trainingCenterViews.Remove(entityID);

                // Only the TrainingCenterView component is destroyed; the GameObject stays.
                Destroy(trainingCenterView);
            }
        }
        
        public void Clear() { }
    }
}
