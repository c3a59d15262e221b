/*
 * Finds straight runs of adjacent walls on the building grid. GetWallsInRow walks outward from a
 * wall in the four grid directions and collects one horizontal line and one vertical line, each
 * including the starting wall. GetLongestWallRow copies the longer line into the caller's buffer
 * and reports whether either line holds more than one wall. BelongsToRow runs the same test
 * without a buffer. The scratch lists come from ListPool and are freed before returning.
 */
using System.Collections.Generic;
using jalnemex.core.pools;
using jalnemex.strategy.ai;
using jalnemex.strategy.core;

namespace jalnemex.strategy.entity.wall
{
    public class WallService
    {
        [Inject] public WallSetModel       WallSetModel     { get; set; }
        [Inject] public GameEntityService GameEntityService { get; set; }

        // returns BuildingIDs; assumes full length building in Grid, no Holes allowed
        public bool GetLongestWallRow(int entityID, List<int> buffer)
        {
            List<int> xAxis = ListPool<int>.Allocate();
            List<int> yAxis = ListPool<int>.Allocate();
            GetWallsInRow(entityID, xAxis, yAxis);

            // A lone wall gives counts 1 and 1, so the result is false. The start wall plus two
            // walls to its right gives xAxis 3 and yAxis 1, so it is true.
            bool multi = !(xAxis.Count <= 1 && yAxis.Count <= 1);
            // Ties go to the horizontal line; the vertical line wins only when it is strictly
            // longer.
            List<int> buildingWallRows = yAxis.Count > xAxis.Count ? yAxis : xAxis;
            if (buffer != null)
            {
                // Appends without clearing, and fills the buffer even when the result is false, in
                // which case it holds just the start ID.
                buffer.AddRange(buildingWallRows);    
            }
            
            // The IDs have already been copied into the buffer, so returning the lists to the pool
            // cannot change what the caller got.
            ListPool<int>.Free(ref yAxis);
            ListPool<int>.Free(ref xAxis);
            return multi;
        }

        public bool BelongsToRow(int entityID)
        {
            return GetLongestWallRow(entityID, null);
        }

        public bool HasViewInstance(int entityID)
        {
            return WallSetModel.WallViewInstances.ContainsKey(entityID);
        }

        protected void GetWallsInRow(int entityID, List<int> xAxis, List<int> yAxis)
        {
            Coordinate pos = GameEntityService.GetCoordinatePosition(GameEntity.Building(entityID));

            // Adding the start wall to both lines makes each count at least 1, and this is what
            // the multi test relies on.
            xAxis.Add(entityID);
            yAxis.Add(entityID);
            
            // get right neighbour walls
            for (int i = 1; i < 52; ++i)
            {
                Coordinate index = pos + new Coordinate(i, 0);
                if (GameEntityService.GetBuildingAtPosition(index, out GameEntity building) == false)
                {
                    break;
                }

                if (GameEntityService.GetEntityType(building) != EntityType.Wall)
                {
                    break;
                }
                
                xAxis.Add(building.ID);
            }
            
            // get left neighbour walls
            for (int i = 1; i < 52; ++i)
            {
                Coordinate index = pos - new Coordinate(i, 0);
                if (GameEntityService.GetBuildingAtPosition(index, out GameEntity building) == false)
                {
                    break;
                }

                if (GameEntityService.GetEntityType(building) != EntityType.Wall)
                {
                    break;
                }
                
                xAxis.Add(building.ID);
            }
            
            // get upper neighbour walls
            for (int i = 1; i < 52; ++i)
            {
                Coordinate index = pos + new Coordinate(0, i);
                if (GameEntityService.GetBuildingAtPosition(index, out GameEntity building) == false)
                {
                    break;
                }

                if (GameEntityService.GetEntityType(building) != EntityType.Wall)
                {
                    break;
                }
                
                yAxis.Add(building.ID);
            }  
            
            // get lower neighbour walls
            for (int i = 1; i < 52; ++i)
            {
                Coordinate index = pos - new Coordinate(0, i);
                if (GameEntityService.GetBuildingAtPosition(index, out GameEntity building) == false)
                {
                    break;
                }

                if (GameEntityService.GetEntityType(building) != EntityType.Wall)
                {
                    break;
                }
                
                yAxis.Add(building.ID);
            }  
        }
    }
}
