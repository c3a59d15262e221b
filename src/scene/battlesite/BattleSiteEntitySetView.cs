/*
 * Battle-site entity set view that passes each entity's game object to every configured component
 * set view, such as StorageSetView, so each can pick out its own components. Clearing empties the
 * base view first, then each component set in array order.
 */
using jalnemex.core.repositories;
using jalnemex.strategy.core;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;

namespace jalnemex.strategy.scene.battlesite
{
    public class BattleSiteEntitySetView : EntitySetView
    {
#pragma warning disable CS0649
        [SerializeField]
        private BaseComponentSetView[] _entityComponentSetViews;
#pragma warning restore CS0649

        protected override void ExtractEntityComponentViewFromEntityGameObject(int entityID, GameObject entityGameObject)
        {
            for (int i = 0; i < _entityComponentSetViews.Length; i++)
            {
                _entityComponentSetViews[i].ExtractEntityComponentViewFromEntityGameObject(entityID, entityGameObject);
            }
        }

        public override void Clear()
        {
            base.Clear();
            for (int i = 0; i < _entityComponentSetViews.Length; i++)
            {
                _entityComponentSetViews[i].Clear();
            }
        }
    }
}
