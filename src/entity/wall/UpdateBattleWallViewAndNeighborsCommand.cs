/*
 * Updates neighbor links for one wall after its alive state is known. Each wall only stores
 * whether it links left and down. So the wall's own flags are recomputed, and the right neighbor's
 * left flag and the upper neighbor's down flag are set to whether this wall is alive.
 * WallViewsUpdatedSignal then carries every ID touched.
 */
using strange.extensions.command.impl;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.strategy.entity.wall
{
    public class UpdateBattleWallViewAndNeighborsCommand : Command
    {
        [Inject]
        public EntityService EntityService { get; set; }
        [Inject]
        public jalnemex.strategy.entity.health.EntityHealthService EntityHealthService { get; set; }
        [Inject]
        public WallSetModel WallSetModel { get; set; }
        [Inject]
        public jalnemex.strategy.core.GameEntity Entity { get; set; }
        [Inject]
        public WallViewsUpdatedSignal wallViewsUpdatedSignal { get; set; }

        private int EntityID;
        public override void Execute()
        {
            this.EntityID = this.Entity.ID;
            EntityType type = EntityService.GetType(this.EntityID);
            // Entities of non-wall types exit without dispatching.
            if (this.WallSetModel.EntityTypes.Contains(type))
            {
                jalnemex.strategy.entity.health.EntityHealthService service = this.EntityHealthService;
                bool isAlive = service.IsAlive(
                    service.GetInstance(jalnemex.strategy.core.GameEntity.Building(this.EntityID)));
                List<int> updatedEntityIDs = new List<int>();
                int neighborEntityID;
                Vector2 neighborCoordinates;
                // Uses the plain view coordinates, not the selected view coordinates used by the
                // drag commands.
                Vector2 coordinates = EntityService.GetViewCoordinates(this.EntityID);
                //this wall
                if (WallSetModel.WallViewInstances.ContainsKey(EntityID))
                {
                    // When the wall is alive, a link only needs the neighboring cell to be mapped;
                    // that neighbor's own alive state is not checked.
                    if (isAlive)
                    {
                        this.WallSetModel.WallViewInstances[this.EntityID].HasNeighborLeft =
                            this.WallSetModel.CoordinatesToID.ContainsKey(coordinates + Vector2.left);
                        this.WallSetModel.WallViewInstances[this.EntityID].HasNeighborDown =
                            this.WallSetModel.CoordinatesToID.ContainsKey(coordinates + Vector2.down);
                    }
                    else
                    {
                        this.WallSetModel.WallViewInstances[this.EntityID].HasNeighborLeft = false;
                        this.WallSetModel.WallViewInstances[this.EntityID].HasNeighborDown = false;
                    }
                }
                // The wall's own ID is sent even when it has no view instance.
                updatedEntityIDs.Add(this.EntityID);
                //right neighbor
                bool coordinatesHaveNeighbor = isAlive;
                // For example, if the wall at (2,3) is destroyed, the wall at (3,3) gets
                // HasNeighborLeft = false. If it is alive, that flag becomes true.
                neighborCoordinates = coordinates + Vector2.right;
                if (this.WallSetModel.CoordinatesToID.ContainsKey(neighborCoordinates))
                {
                    neighborEntityID = this.WallSetModel.CoordinatesToID[neighborCoordinates];
                    if (this.WallSetModel.WallViewInstances.ContainsKey(neighborEntityID))
                    {
                        this.WallSetModel.WallViewInstances[neighborEntityID].HasNeighborLeft = coordinatesHaveNeighbor;
                        updatedEntityIDs.Add(neighborEntityID);
                    }
                    else
                    {
                        // A mapped cell without a view instance is logged, and its ID is not added
                        // to the list.
                        Debug.LogError("error! neighborID " + neighborEntityID + 
                            " neighborCoordinates " + neighborCoordinates);
                    }
                }
                //up neighbor
                neighborCoordinates = coordinates + Vector2.up;
                // The upper neighbor gets HasNeighborDown set the same way, so a destroyed wall at
                // (2,3) leaves the wall at (2,4) without a down link.
                if (this.WallSetModel.CoordinatesToID.ContainsKey(neighborCoordinates))
                {
                    neighborEntityID = this.WallSetModel.CoordinatesToID[neighborCoordinates];
                    if (this.WallSetModel.WallViewInstances.ContainsKey(neighborEntityID))
                    {
                        this.WallSetModel.WallViewInstances[neighborEntityID].HasNeighborDown = coordinatesHaveNeighbor;
                        updatedEntityIDs.Add(neighborEntityID);
                    }
                    else
                    {
                        Debug.LogError("error! neighborID " + neighborEntityID +
                            " neighborCoordinates " + neighborCoordinates);
                    }
                }
                //update view representations
                wallViewsUpdatedSignal.Dispatch(updatedEntityIDs);
            }
        }
    }
}
