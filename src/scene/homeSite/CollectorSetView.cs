/*
 * Holds one CollectorView per entity ID, reparented under this set, and turns each view's
 * animation on or off from collector and entity model state. UpdateCollectorViews walks the
 * collector instances and derives an animate flag for each. It routes that flag through
 * UpdateCollectorView, which ignores IDs with no view. Game objects without a CollectorView are
 * ignored at extraction, and a later view for an ID overwrites the earlier one.
 */
using jalnemex.core.repositories;
using jalnemex.core.pools;
using jalnemex.strategy.entity.collector;
using strange.extensions.mediation.impl;
using jalnemex.strategy.entity;
using UnityEngine;
using System.Collections.Generic;

namespace jalnemex.strategy.scene.homesite
{
    public class CollectorSetView : View, IEntityComponentSetView
    {
        private Dictionary<int, CollectorView> _collectorViews = new Dictionary<int, CollectorView>();

        public void ExtractEntityComponentViewFromEntityGameObject(int entityID, GameObject entityGameObject)
        {
            var view = entityGameObject.GetComponent<CollectorView>();
            if(view != null)
            {
                if (_collectorViews.ContainsKey(entityID))
                {
                    _collectorViews[entityID] = view;
                }
                else
                {
                    _collectorViews.Add(entityID, view);
                }

                entityGameObject.transform.SetParent(transform);
            }
        }

        public void UpdateCollectorViews(Dictionary<int, CollectorMutableModel> collectorInstances, Dictionary<int, EntityMutableModel> entityInstances)
        {
            foreach (var collectorKvp in collectorInstances)
            {
                // Every collector ID must also be in entityInstances; the dictionary indexer
                // throws KeyNotFoundException otherwise.
                var entityModel = entityInstances[collectorKvp.Key];

                // Animation runs only while the collector is neither Full nor Empty and the entity
                // is not upgrading. For example, a collector in any other state on an Upgrading
                // entity gets false.
                var animate = collectorKvp.Value.StateType != CollectorStateType.Full &&
                    collectorKvp.Value.StateType != CollectorStateType.Empty &&
                    entityModel.EntityState != EntityStateType.Upgrading;

                UpdateCollectorView(collectorKvp.Key, animate);
            }
        }

        internal void UpdateCollectorView(int entityID, bool animate)
        {
            if (_collectorViews.ContainsKey(entityID))
            {
                _collectorViews[entityID].UpdateState(animate);
            }
        }

        /// <summary>
        /// Unknown IDs do nothing; the entry is dropped before the view component is destroyed.
        /// </summary>
        public void RemoveCollectorView(int entityID)
        {
			if (_collectorViews.ContainsKey(entityID))
			{
				var view = _collectorViews[entityID];
				_collectorViews.Remove(entityID);
				Destroy(view);
			}
		}

		public void Clear()
		{
		}

	}
}
