/*
 * Layout-editing entity set view that fans work out to an inspector-assigned array of component
 * set views. Clearing clears the base set and then every component set. Each entity game object is
 * offered to every component set so each can pick out its own component.
 */
using System.Collections.Generic;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using UnityEngine;

namespace jalnemex.strategy.scene.editSiteLayout
{
    public class EditLayoutEntitySetView : EntitySetView
    {
        private Dictionary<int, BuildingView> _buildings;
        
        /// <summary>
        /// This array must be assigned in the inspector; an empty array simply means nothing is
        /// extracted or cleared beyond the base set.
        /// </summary>
        [SerializeField] private BaseComponentSetView[] _entityComponentSetViews;

        public override void Clear()
        {
            base.Clear();
            
            for(int i = 0; i < _entityComponentSetViews.Length; i++)
            {
                _entityComponentSetViews[i].Clear();
            }
        }

        protected override void ExtractEntityComponentViewFromEntityGameObject(int entityID, GameObject entityGameObject)
        {
            for(int i = 0; i < _entityComponentSetViews.Length; i++)
            {
                _entityComponentSetViews[i].ExtractEntityComponentViewFromEntityGameObject(entityID, entityGameObject);
            }
        }
    }
}
