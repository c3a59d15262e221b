/*
 * Collects the LaboratoryView found on each entity object handed to it and reparents that object
 * under this view. Laboratory models keyed by entity ID are then pushed to the matching views as
 * state updates.
 */
using System.Collections.Generic;
using jalnemex.strategy.scene;
using jalnemex.strategy.entity.laboratory;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite {
    public class LaboratorySetView : View, IEntityComponentSetView {
        private Dictionary<int, LaboratoryView> _laboratoryViews = new Dictionary<int, LaboratoryView>();


        /// <summary>
        /// Objects without a LaboratoryView are neither stored nor reparented; an existing ID has
        /// its view replaced.
        /// </summary>
        public void ExtractEntityComponentViewFromEntityGameObject(int entityID, GameObject entityGameObject) {
            var laboratoryView = entityGameObject.GetComponent<LaboratoryView>();
            if (laboratoryView != null) {
                if (this._laboratoryViews.ContainsKey(entityID)) {
                    this._laboratoryViews[entityID] = laboratoryView;
                }
                else {
                    this._laboratoryViews.Add(entityID, laboratoryView);
                }

                entityGameObject.transform.SetParent(transform);
            }
        }

        /// <summary>
        /// Every dictionary entry is applied in turn; IDs with no registered view and null models
        /// are skipped.
        /// </summary>
        public void UpdateLaboratoryViews(Dictionary<int, LaboratoryMutableModel> armyLaboratoryInstances) {
            foreach (var ins in armyLaboratoryInstances) {
                UpdateLaboratoryView(ins.Key, ins.Value);    
            }
        }

        internal void UpdateLaboratoryView(int entityID, LaboratoryMutableModel laboratoryMutableModel) {
            if (this._laboratoryViews.ContainsKey(entityID)) {
                if (laboratoryMutableModel != null) {
                    this._laboratoryViews[entityID].UpdateState(laboratoryMutableModel.StateType);
                }
            }
        }

        public void RemoveLaboratoryView(int entityID) {
            if (this._laboratoryViews.ContainsKey(entityID)) {
                var laboratoryView = this._laboratoryViews[entityID];
                this._laboratoryViews.Remove(entityID);

                // Destroy removes only the LaboratoryView component; its GameObject stays in the
                // scene.
                Destroy(laboratoryView);
            }
        }
        
        public void Clear() {}
    }
}
