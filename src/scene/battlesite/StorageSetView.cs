/*
 * Component set view that collects StorageView components from entity game objects into a
 * repository keyed by entity ID. It reparents their objects under itself and reports additions and
 * removals through the EntityAdded and EntityRemoved events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalnemex.core.extensions;
using jalnemex.core.repositories;
using jalnemex.strategy.core;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.loot;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using UnityEngine;
using UnityEngine.EventSystems;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.battlesite
{
    public class StorageSetView : BaseComponentSetView
    {
        public event Action<StorageView> EntityAdded;
        public event Action<StorageView> EntityRemoved;

        /// <summary>
        /// Created in Awake with each view's ID as the key, so lookups by entity ID work only after
        /// Awake has run and the view's ID has been set.
        /// </summary>
        public UnindexedComponentRepository<StorageView, int> Views;

        /// <summary>
        /// Game objects without a StorageView are ignored. Any existing view for the same ID is
        /// dropped from the repository, with a removal event, before the new view is keyed, so each
        /// ID maps to a single view. The replaced view's game object is not destroyed here.
        /// </summary>
        public override void ExtractEntityComponentViewFromEntityGameObject(int entityID, GameObject entityGameObject)
        {
            var view = entityGameObject.GetComponent<StorageView>();

            if (view != null)
            {
                //Remove existing storage view if any
                var existingStorageView = Views.FindByKey(entityID);
                if (existingStorageView != null)
                {
                    Views.Remove(existingStorageView);

                    // Each event is checked for null before raising it, because invoking an event
                    // with no subscribers throws NullReferenceException.
                    if (EntityRemoved != null)
                    {
                        EntityRemoved(existingStorageView);
                    }
                }

                // The ID must be set before Add, because the repository derives each key from it.
                view.ID = entityID;

                Views.Add(view);

                entityGameObject.transform.SetParent(transform);

                if (EntityAdded != null)
                {
                    EntityAdded(view);
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
            Views = new UnindexedComponentRepository<StorageView, int>(x => x.ID);
        }

        /// <summary>
        /// Raises a removal event for every view before emptying the repository. Unlike
        /// RemoveStorageView, it destroys none of the views.
        /// </summary>
        public override void Clear()
        {
            for(int i = 0; i < Views.Count(); i++)
            {
                var view = Views[i];

                if (EntityRemoved != null)
                {
                    EntityRemoved(view);
                }
            }

            Views.Clear();
        }

        /// <summary>
        /// Unknown IDs are ignored. Listeners are notified while the view still exists; only then
        /// is it removed from the repository and destroyed.
        /// </summary>
        public void RemoveStorageView(int entityID)
        {
            var view = Views.FindByKey(entityID);
            if (view != null)
            {
                if (EntityRemoved != null)
                {
                    EntityRemoved(view);
                }
                Views.Remove(entityID);
                view.Destroy();
            }
        }
    }
}
