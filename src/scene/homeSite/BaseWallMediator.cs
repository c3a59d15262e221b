/*
 * Each LateUpdate gathers the wall views from the shared building view repository and compares
 * each wall's active pattern and root object with the snapshot taken at the last recalculation.
 * Any difference, or a wall not yet in the snapshot, asks for a recalculation. The recalculation
 * rebuilds the snapshot and a position-keyed map of standing walls, and then switches each wall's
 * two side parts from its neighbours at Vector2.left and Vector2.down.
 */
using System.Collections.Generic;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.buildings;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.wall;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
    /// <summary>
    /// Shows a wall's left side when a standing wall is at its left and its right side when one is
    /// below it, as the walls' view positions are. A wall stands while its pattern shows its
    /// domain part. The sides are recalculated once a frame at most: when RecalculateNextFrame is
    /// set, when the building views start, and when a wall's pattern or view object changed.
    /// </summary>
    public class BaseWallMediator : Mediator
    {
        /// <summary>
        /// The same repository object that MainContext binds across contexts. Here it is walked by
        /// index each frame.
        /// </summary>
        [Inject]
        public IUnindexedComponentRepository<GameEntityView, GameEntity> BuildingViews { get; set; }

        [Inject]
        public StartBuildingViewsSignal StartBuildingViewsSignal { get; set; }

        /// <summary>
        /// Protected so that derived mediators can ask for a recalculation. LateUpdate clears it
        /// before each recalculation.
        /// </summary>
        protected bool RecalculateNextFrame;

        /// <summary>
        /// Pattern and root of each wall ID as they were at the last recalculation. A wall missing
        /// from this map counts as changed.
        /// </summary>
        private readonly Dictionary<int, KeyValuePair<long, PooledUnityObject>> _lastWallStates = new Dictionary<int, KeyValuePair<long, PooledUnityObject>>();
        /// <summary>
        /// Keyed by exact view position. Neighbours are looked up by adding a unit vector, so a
        /// lookup finds a wall only when its key equals that sum.
        /// </summary>
        private readonly Dictionary<Vector2, GameEntityView> _standingWalls = new Dictionary<Vector2, GameEntityView>();
        /// <summary>
        /// Rebuilt every frame, so it holds only walls present in the repository this frame.
        /// </summary>
        private readonly List<GameEntityView> _walls = new List<GameEntityView>();

        public override void OnRegister()
        {
            // Set on register, so the first LateUpdate recalculates even if no wall has changed.
            RecalculateNextFrame = true;
            StartBuildingViewsSignal.AddListener(OnStartBuildingViews);
        }

        public override void OnRemove()
        {
            StartBuildingViewsSignal.RemoveListener(OnStartBuildingViews);
        }

        private void OnStartBuildingViews()
        {
            // A new set of building views may have the same patterns as before, so the
            // recalculation is forced instead of waiting for a detected change.
            RecalculateNextFrame = true;
        }

        private void LateUpdate()
        {
            // The list is cleared before the scan. A wall removed from the repository drops out of
            // it, while the snapshot changes only in Recalculate.
            _walls.Clear();
            for (int i = 0; i < BuildingViews.Count(); i++)
            {
                var view = BuildingViews[i];
                if (view.GameEntity.IsBuilding() && view.EntityType == EntityType.Wall)
                {
                    _walls.Add(view);
                    KeyValuePair<long, PooledUnityObject> last;
                    // The root is compared by reference, so a wall whose view object was swapped
                    // for another counts as changed even with the same pattern.
                    if (!_lastWallStates.TryGetValue(view.GameEntity.ID, out last) || last.Key != view.ActivePattern || last.Value != view.Root)
                    {
                        RecalculateNextFrame = true;
                    }
                }
            }

            if (RecalculateNextFrame)
            {
                // Cleared before Recalculate, so a request made during it waits for the next
                // frame.
                RecalculateNextFrame = false;
                Recalculate();
            }
        }

        private void Recalculate()
        {
            // Snapshot and standing map are rebuilt only from this frame's walls.
            _lastWallStates.Clear();
            _standingWalls.Clear();
            foreach (var wall in _walls)
            {
                _lastWallStates[wall.GameEntity.ID] = new KeyValuePair<long, PooledUnityObject>(wall.ActivePattern, wall.Root);
                if (IsStanding(wall))
                {
                    _standingWalls[wall.Position] = wall;
                }
            }

            // A second pass, because every standing wall has to be in the map before any neighbour
            // lookup.
            foreach (var wall in _walls)
            {
                var standing = IsStanding(wall);
                // A wall that is not standing hides both sides. For example, a standing wall at
                // (3,5) shows its left side when a standing wall sits at (2,5), and its right side
                // when one sits at (3,4).
                SetSideActive(wall, AnimatorPartType.WallLeftSide, standing && _standingWalls.ContainsKey(wall.Position + Vector2.left));
                SetSideActive(wall, AnimatorPartType.WallRightSide, standing && _standingWalls.ContainsKey(wall.Position + Vector2.down));
            }
        }

        private static bool IsStanding(GameEntityView wall)
        {
            // ActivePattern is tested as a bit mask of AnimatorPartType flags: any set Domain bit
            // counts.
            return (wall.ActivePattern & (long)AnimatorPartType.Domain) != 0;
        }

        private static void SetSideActive(GameEntityView wall, AnimatorPartType side, bool state)
        {
            var part = wall.GetAnimationPartByType(side);
            // A wall without that part is skipped, and SetActive is called only when the state
            // differs.
            if (part != null && part.GetActive() != state)
            {
                part.SetActive(state);
            }
        }
    }
}
