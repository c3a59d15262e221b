/*
 * Tracks the ArmyCampView of each army-camp entity by entity ID and reparents it under this set.
 * Callers can then trigger its animation or remove it. Game objects without an ArmyCampView are
 * ignored, and a later view for the same ID overwrites the earlier dictionary entry.
 */
using jalnemex.strategy.entity.armyCamp;
using UnityEngine;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.scene.homesite
{
    public class ArmyCampSetView : View, IEntityComponentSetView
    {
        private Dictionary<int, ArmyCampView> _armyCampViews = new Dictionary<int, ArmyCampView>();

        public void ExtractEntityComponentViewFromEntityGameObject(int entityID, GameObject entityGameObject)
        {
            var view = entityGameObject.GetComponent<ArmyCampView>();
            if (view != null)
            {
                if (_armyCampViews.ContainsKey(entityID))
                {
                    _armyCampViews[entityID] = view;
                }
                else
                {
                    _armyCampViews.Add(entityID, view);
                }

                entityGameObject.transform.SetParent(transform);
            }
        }

		/// <summary>
		/// IDs with no stored view are silently ignored.
		/// </summary>
		internal void AnimateArmyCampView(int entityID)
		{
			if (_armyCampViews.ContainsKey(entityID))
			{
				_armyCampViews[entityID].TriggerAnimation();
			}
		}

		/// <summary>
		/// Unknown IDs do nothing; the entry is dropped before the view component is destroyed.
		/// </summary>
		public void RemoveArmyCampView(int entityID)
		{
			if (_armyCampViews.ContainsKey(entityID))
			{
				var view = _armyCampViews[entityID];
				_armyCampViews.Remove(entityID);
				Destroy(view);
			}
		}

        public void Clear()
        {
        }
    }
}
