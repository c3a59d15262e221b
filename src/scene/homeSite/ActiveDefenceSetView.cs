/*
 * Keeps one ActiveDefenceView per entity ID, taken from entity game objects and reparented under
 * this set. It reports views coming and going through the EntityAdded and EntityRemoved events.
 * Views live in a repository keyed by each view's ID. The repository is created in Awake, so it
 * must run before any extraction. The explicit removal methods and Clear raise EntityRemoved
 * before the view leaves the repository.
 */
using jalnemex.strategy.entity.defence;
using UnityEngine;
using System.Collections.Generic;
using jalnemex.core.repositories;
using System;
using jalnemex.core.extensions;
using jalnemex.core.pools;

namespace jalnemex.strategy.scene.homesite
{
    public class ActiveDefenceSetView : BaseComponentSetView {
        /// <summary>
        /// Keyed by ActiveDefenceView.ID; the key selector is supplied in Awake.
        /// </summary>
        public UnindexedComponentRepository<ActiveDefenceView, int> Views;
        public event Action<ActiveDefenceView> EntityAdded;
        public event Action<ActiveDefenceView> EntityRemoved;

        /// <summary>
        /// Game objects without an ActiveDefenceView are ignored. When the ID already has a view,
        /// that old view is taken out and reported as removed but not destroyed, and the new one
        /// takes its place.
        /// </summary>
        public override void ExtractEntityComponentViewFromEntityGameObject (int entityID, GameObject entityGameObject)
        {
            var view = entityGameObject.GetComponent<ActiveDefenceView> ();
            if (view != null) {
                // Gives the view a back reference to this set.
                view.Mediator = this;

                var foundView = Views.FindByKey (entityID);
                if (foundView != null) {
                    Views.Remove (foundView);

                    if (EntityRemoved != null) {
                        EntityRemoved.Invoke (foundView);
                    }
                }

                // The ID must be set before Add, because the repository derives the key from it.
                view.ID = entityID;
                Views.Add (view);
                entityGameObject.transform.SetParent (transform);

                if (EntityAdded != null) {
                    EntityAdded.Invoke (view);
                }
            }
        }

        protected override void Awake ()
        {
            base.Awake ();
            Views = new UnindexedComponentRepository<ActiveDefenceView, int> (x => x.ID);
        }

        public override void Clear ()
        {
            // Each view is reported as removed, then the repository is emptied without destroying
            // any view.
            for (int i = 0; i < Views.Count (); i++) {
                var view = Views [i];
                if (EntityRemoved != null) {
                    EntityRemoved.Invoke (view);
                }
            }

            Views.Clear ();
        }

        public void RemoveActiveDefenceView (int entityID)
        {
            // An unknown ID does nothing. Otherwise, listeners are notified while the view is
            // still registered, then it is removed and destroyed.
            var view = Views.FindByKey (entityID);
            if (view != null) {
                if (EntityRemoved != null) {
                    EntityRemoved.Invoke (view);
                }

                Views.Remove (entityID);
                view.Destroy ();
            }
        }

        public void RemoveActiveDefenceView (ActiveDefenceView entityID)
        {
            // Removes by reference: the repository is scanned for this exact instance rather than
            // looked up by ID.
            for (int i = 0; i < Views.Count (); i++) {
                var view = Views [i];
                if (view == entityID) {
                    if (view != null) {
                        if (EntityRemoved != null) {
                            EntityRemoved.Invoke (view);
                        }

                        Views.Remove (entityID);
                        view.Destroy ();
                    }
                }
            }
        }
    }
}
