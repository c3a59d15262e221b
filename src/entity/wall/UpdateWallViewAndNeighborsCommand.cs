/*
 * Keeps the wall coordinate map and the neighbor flags in step as a wall moves between view states
 * during selection and dragging. The injected entityViewStateType is paired with the entity's
 * current StateType to find the transition: Selected to Idle, Selected to Dragging, or Dragging to
 * Selected. In multi-selection, the two drag transitions move only this wall to its selected
 * coordinates and relink it with selected neighbors. Otherwise, a release (when deselection is
 * enabled) or a Selected to Dragging change remaps the wall to its model coordinates. Each handled
 * path dispatches WallViewsUpdatedSignal with the IDs it changed; other transitions do nothing.
 */
using strange.extensions.command.impl;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.strategy.entity.wall
{
    public class UpdateWallViewAndNeighborsCommand : Command
    {
        [Inject]
        public EntitySetModel entitySetModel { get; set; }
        [Inject]
        public EntityService EntityService { get; set; }
        [Inject]
        public WallSetModel wallSetModel { get; set; }
        [Inject]
        public WallService WallService { get; set; }
        [Inject]
        public int entityID { get; set; }
        [Inject]
        public EntityViewStateType entityViewStateType { get; set; }
        [Inject]
        public WallViewsUpdatedSignal wallViewsUpdatedSignal { get; set; }


        public override void Execute()
        {
            EntityMutableModel entityModel = entitySetModel.GetEntityModelByID(entityID);

            // A missing entity or a non-wall type exits without dispatching.
            if (entityModel == null || !wallSetModel.EntityTypes.Contains(entityModel.Type))
            {
                return;
            }
            // entityID must be a key of EntityInstances, or this indexer throws.
            EntityViewStateType currentState = this.entitySetModel.EntityInstances[this.entityID].StateType;
            // For example, an injected Selected with a current Idle is a release; a current
            // Dragging instead sets the second flag.
            bool releasedEntityFromSelectedState = this.entityViewStateType == EntityViewStateType.Selected &&
                currentState == EntityViewStateType.Idle;

            bool potentiallySelectedNonSelectedEntity = this.entityViewStateType == EntityViewStateType.Selected &&
                currentState == EntityViewStateType.Dragging;

            bool deselectedEntityFromDraggingState = this.entityViewStateType == EntityViewStateType.Dragging &&
                currentState == EntityViewStateType.Selected;

            if(this.EntityService.IsMultiSelected())
            {
                //individual dragging
                if (potentiallySelectedNonSelectedEntity || deselectedEntityFromDraggingState)
                {
                    List<int> updatedEntityIDs = new List<int>();
                    // When the wall is not in the selection, an empty list is still dispatched.
                    if (entitySetModel.SelectedEntityIDs.Contains(entityID))
                    {
                        int id = entityID;
                        if (this.WallService.HasViewInstance(id))
                        {
                            //update coordinates mapping
                            Vector2 previousCoordinates = GetCoordinatesByID(id);
                            Vector2 newCoordinates = this.EntityService.GetSelectedViewCoordinates(id);
                            // If the wall had no mapped cell, previousCoordinates is
                            // (float.MinValue, float.MinValue) and Remove does nothing. The new
                            // cell is taken only when it is free. A wall dropped onto an occupied
                            // cell therefore stays unmapped, and the other wall keeps the cell.
                            wallSetModel.CoordinatesToID.Remove(previousCoordinates);
                            if (!wallSetModel.CoordinatesToID.ContainsKey(newCoordinates))
                            {
                                wallSetModel.CoordinatesToID.Add(newCoordinates, entityID);
                            }

                            //update neighbors to this
                            int neighborID = GetCoordinateID(previousCoordinates + Vector2.left);
                            wallSetModel.WallViewInstances[id].HasNeighborLeft =
                                this.WallService.HasViewInstance(neighborID) && entitySetModel.SelectedEntityIDs.Contains(neighborID);
                            neighborID = GetCoordinateID(previousCoordinates + Vector2.down);
                            wallSetModel.WallViewInstances[id].HasNeighborDown =
                                this.WallService.HasViewInstance(neighborID) && entitySetModel.SelectedEntityIDs.Contains(neighborID);

                            //update neighbors to neighbors
                            //previous neighbor right, update from not having neighbor anymore
                            neighborID = GetCoordinateID(previousCoordinates + Vector2.right);
                            // An unselected wall at the old right cell loses its left link.
                            // Selected neighbors keep their flags because they move with this
                            // wall.
                            if (this.WallService.HasViewInstance(neighborID) && !entitySetModel.SelectedEntityIDs.Contains(neighborID))
                            {
                                wallSetModel.WallViewInstances[neighborID].HasNeighborLeft = false;
                                if (!updatedEntityIDs.Contains(neighborID))
                                {
                                    updatedEntityIDs.Add(neighborID);
                                }
                            }
                            //previous neighbor up, update from not having neighbor anymore
                            neighborID = GetCoordinateID(previousCoordinates + Vector2.up);
                            // The same applies to an unselected wall above the old cell, which
                            // loses its down link.
                            if (this.WallService.HasViewInstance(neighborID) && !entitySetModel.SelectedEntityIDs.Contains(neighborID))
                            {
                                wallSetModel.WallViewInstances[neighborID].HasNeighborDown = false;
                                if (!updatedEntityIDs.Contains(neighborID))
                                {
                                    updatedEntityIDs.Add(neighborID);
                                }
                            }

                            //update neighbors to this
                            neighborID = this.EntityService.GetSelectedViewCoordinatesID(newCoordinates + Vector2.left);
                            // The final flags come from the new position and count only selected
                            // walls. A wall dropped beside an unselected wall therefore gets no
                            // link to it.
                            wallSetModel.WallViewInstances[id].HasNeighborLeft =
                                this.WallService.HasViewInstance(neighborID) && entitySetModel.SelectedEntityIDs.Contains(neighborID);
                            neighborID = this.EntityService.GetSelectedViewCoordinatesID(newCoordinates + Vector2.down);
                            wallSetModel.WallViewInstances[id].HasNeighborDown =
                                this.WallService.HasViewInstance(neighborID) && entitySetModel.SelectedEntityIDs.Contains(neighborID);

                            if (!updatedEntityIDs.Contains(id))
                            {
                                updatedEntityIDs.Add(id);
                            }
                        }
                    }

                    // Returning here keeps the single-wall path below from also running for a
                    // multi-selection drag.
                    this.wallViewsUpdatedSignal.Dispatch(updatedEntityIDs);
                    return;
                }
            }

            // A release counts only while deselection is enabled, but a Selected to Dragging
            // change always remaps.
            if ((this.entitySetModel.EntityDeselectionEnabled && releasedEntityFromSelectedState) ||
                potentiallySelectedNonSelectedEntity)
            {
                //remove from previous coordinate
                bool removePreviousCoordinate = false;
                Vector2 previousCoordinates = Vector2.zero;
                // A linear search for a cell mapped to this wall. If several cells match, the last
                // one enumerated wins.
                foreach (KeyValuePair<Vector2, int> kvp in wallSetModel.CoordinatesToID)
                {
                    if (kvp.Value == this.entityID)
                    {
                        previousCoordinates = kvp.Key;
                        removePreviousCoordinate = true;
                    }
                }

                List<int> updatedEntityIDs = new List<int>();
                // The target is the entity's model coordinates, not its selected view coordinates.
                Vector2 tmpCoordinates = this.entitySetModel.EntityInstances[this.entityID].Coordinates;
                if (removePreviousCoordinate)
                {
                    wallSetModel.CoordinatesToID.Remove(previousCoordinates);
                }
                //add to new coordinate
                if (wallSetModel.CoordinatesToID.ContainsKey(tmpCoordinates))
                {
                    // A wall already mapped here loses its entry, so it drops out of the map until
                    // it is remapped.
                    wallSetModel.CoordinatesToID[tmpCoordinates] = entityID;
                }
                else
                {
                    wallSetModel.CoordinatesToID.Add(tmpCoordinates, entityID);
                }
                //this wall
                if (wallSetModel.WallViewInstances.ContainsKey(entityID))
                {
                    // A dragging wall gets both flags cleared, so it draws unlinked until it is
                    // Idle again.
                    if (currentState == EntityViewStateType.Idle)
                    {
                        wallSetModel.WallViewInstances[entityID].HasNeighborLeft =
                        wallSetModel.CoordinatesToID.ContainsKey(tmpCoordinates + Vector2.left);
                        wallSetModel.WallViewInstances[entityID].HasNeighborDown =
                            wallSetModel.CoordinatesToID.ContainsKey(tmpCoordinates + Vector2.down);
                    }
                    else
                    {
                        //temp values, so there's no neighbors
                        wallSetModel.WallViewInstances[entityID].HasNeighborLeft = false;
                        wallSetModel.WallViewInstances[entityID].HasNeighborDown = false;
                    }
                }
                updatedEntityIDs.Add(entityID);

                //right neighbor
                bool coordinatesHaveNeighbor = (currentState == EntityViewStateType.Idle);
                // The right and upper neighbors link to this cell only while the wall is Idle. For
                // example, picking up the wall at (4,2) clears HasNeighborLeft on (5,2) and
                // HasNeighborDown on (4,3), and releasing it sets both back to true.
                Vector2 neighborCoordinates = tmpCoordinates + Vector2.right;
                UpdateHasNeighborLeft(updatedEntityIDs, neighborCoordinates, coordinatesHaveNeighbor);
                //up neighbor
                neighborCoordinates = tmpCoordinates + Vector2.up;
                UpdateHasNeighborDown(updatedEntityIDs, neighborCoordinates, coordinatesHaveNeighbor);

                //update view representations
                wallViewsUpdatedSignal.Dispatch(updatedEntityIDs);
            }
        }

        /// <summary>
        /// Sets the flag on the wall mapped at the given cell and adds its ID once. A mapped cell
        /// without a view instance is logged and left out of the list.
        /// </summary>
        private void UpdateHasNeighborLeft(List<int> updatedEntityIDs, Vector2 coordinates, bool hasNeighbor)
        {
            if (wallSetModel.CoordinatesToID.ContainsKey(coordinates))
            {
                int neighborID = wallSetModel.CoordinatesToID[coordinates];
                if(wallSetModel.WallViewInstances.ContainsKey(neighborID))
                {
                    wallSetModel.WallViewInstances[neighborID].HasNeighborLeft = hasNeighbor;
                    if (!updatedEntityIDs.Contains(neighborID))
                    {
                        updatedEntityIDs.Add(neighborID);
                    }
                }
                else
                {
                    Debug.LogError("error! neighborID " + neighborID +
                        " neighborCoordinates " + coordinates);
                }
            }
        }

        /// <summary>
        /// The down-link counterpart of UpdateHasNeighborLeft, with the same duplicate and error
        /// handling.
        /// </summary>
        private void UpdateHasNeighborDown(List<int> updatedEntityIDs, Vector2 coordinates, bool hasNeighbor)
        {
            if (wallSetModel.CoordinatesToID.ContainsKey(coordinates))
            {
                int neighborID = wallSetModel.CoordinatesToID[coordinates];
                if (wallSetModel.WallViewInstances.ContainsKey(neighborID))
                {
                    wallSetModel.WallViewInstances[neighborID].HasNeighborDown = hasNeighbor;
                    if (!updatedEntityIDs.Contains(neighborID))
                    {
                        updatedEntityIDs.Add(neighborID);
                    }
                }
                else
                {
                    Debug.LogError("error! neighborID " + neighborID +
                        " neighborCoordinates " + coordinates);
                }
            }
        }

        /// <summary>
        /// Returns -1 for an unmapped cell. HasViewInstance is then asked about -1.
        /// </summary>
        private int GetCoordinateID(Vector2 coordinates)
        {
            return wallSetModel.CoordinatesToID.ContainsKey(coordinates) ? wallSetModel.CoordinatesToID[coordinates] : -1;
        }

        /// <summary>
        /// Searches for the command's entityID. It returns (float.MinValue, float.MinValue) when no
        /// cell holds it, and the last match when several do.
        /// </summary>
        private Vector2 GetCoordinatesByID(int id)
        {
            Vector2 tmpCoordinates = Vector2.one * float.MinValue;
            foreach (KeyValuePair<Vector2, int> kvp in wallSetModel.CoordinatesToID)
            {
                if (kvp.Value == entityID)
                {
                    tmpCoordinates = kvp.Key;
                }
            }
            return tmpCoordinates;
        }
    }
}
