/*
 * Keeps a lookup from entity ID to the WallView found on that entity's game object, and shows or
 * hides each wall's left and down side pieces from neighbour flags. Extraction registers or
 * replaces a view and reparents its object under this set view. UpdateWallViews then feeds each
 * model entry to UpdateWallView, which skips IDs that were never extracted. Clear empties only the
 * lookup and leaves the game objects where they are.
 */
using System.Collections.Generic;
using jalnemex.strategy.entity.wall;
using UnityEngine;

namespace jalnemex.strategy.scene.battlesite
{
    public class WallSetView : BaseComponentSetView
    {
        private Dictionary<int, WallView> _wallViews;
        
        /// <summary>
        /// The dictionary is created only here, so extraction or updates that run before Awake
        /// would hit a null lookup.
        /// </summary>
        protected override void Awake()
        {
            _wallViews = new Dictionary<int, WallView>();
        }
        
        /// <summary>
        /// Objects without a WallView are ignored. A repeated entity ID replaces the earlier view,
        /// so the latest object wins.
        /// </summary>
        public override void ExtractEntityComponentViewFromEntityGameObject(int entityID, GameObject entityGameObject)
        {
            var wallView = entityGameObject.GetComponent<WallView>();
            
            if(wallView != null)
            {
                if(_wallViews.ContainsKey(entityID))
                {
                    _wallViews[entityID] = wallView;
                }
                else
                {
                    _wallViews.Add(entityID, wallView);
                }
                
                entityGameObject.transform.SetParent(transform);
            }
        }

        public void UpdateWallViews(Dictionary<int, WallViewMutableModel> wallViewInstances)
        {
            if (wallViewInstances != null)
            {
                foreach (var pair in wallViewInstances)
                {
                    UpdateWallView(pair.Key, pair.Value);
                }
            }
        }
        
        internal void UpdateWallView(int entityID, WallViewMutableModel wallViewMutableModel)
        {
            if (_wallViews.ContainsKey(entityID))
            {
                if(wallViewMutableModel != null)
                {
                    _wallViews[entityID].SetSideVisibility(wallViewMutableModel.HasNeighborLeft, wallViewMutableModel.HasNeighborDown);
                }
                else
                {
                    // A null model hides both sides, as if the wall had no neighbours.
                    _wallViews[entityID].SetSideVisibility(false, false);
                }
            }
        }

        public override void Clear()
        {
            _wallViews.Clear();
        }
    }
}
