/*
 * Registers the StorageView on each entity object it receives, reparents that object under this
 * view and raises ViewInitialized with the entity ID so listeners can push initial state. Storage
 * fill arrives as a 0 to 1 value and is converted to a whole percentage for each entity.
 */
using System;
using System.Collections.Generic;
using jalnemex.strategy.scene;
using jalnemex.strategy.entity.storage;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite {
    public class StorageSetView : View, IEntityComponentSetView {
        private Dictionary<int, StorageView> _storageViews = new Dictionary<int, StorageView>();

        public event Action<int> ViewInitialized;

        public void ExtractEntityComponentViewFromEntityGameObject(int entityID, GameObject entityGameObject) {
            var storageView = entityGameObject.GetComponent<StorageView>();
            if (storageView != null) {
                if (this._storageViews.ContainsKey(entityID)) {
                    this._storageViews[entityID] = storageView;
                }
                else {
                    this._storageViews.Add(entityID, storageView);
                }

                entityGameObject.transform.SetParent(transform);
                // Raised after the view is stored and reparented, so handlers can already look it
                // up by ID; it is not raised for objects without a StorageView.
                ViewInitialized?.Invoke(entityID);
            }
        }

        /// <summary>
        /// Each model supplies its own ID as the lookup key.
        /// </summary>
        public void UpdateStorageViews(List<StorageMutableModel> storageInstances) {
            foreach (var ins in storageInstances) {
                UpdateStorageView(ins.ID, ins);    
            }
        }

        internal void UpdateStorageView(int entityID, StorageMutableModel storageMutableModel) {
            if (this._storageViews.ContainsKey(entityID)) {
                if (storageMutableModel != null) {
                }
            }
        }

        internal void UpdateStorageNormalizedAmount(int entityID, float normalizedAmount) {
            if (this._storageViews.ContainsKey(entityID)) {
                // Floors the percentage, e.g. 0.457 gives 45 and 0.999 gives 99; only 1.0 or more
                // reaches 100.
                this._storageViews[entityID].UpdateNormalizedAmount(Mathf.FloorToInt(normalizedAmount * 100));
            }
        }

        public void RemoveStorageView(int entityID) {
            if (this._storageViews.ContainsKey(entityID)) {
                var storageView = this._storageViews[entityID];
                this._storageViews.Remove(entityID);

                // Destroys the StorageView component only; its GameObject remains.
                Destroy(storageView);
            }
        }
        
        public void Clear() {}
    }
}
