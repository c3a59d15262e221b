/*
 * Groups walls into straight rows along both grid axes. For each wall, it walks from the wall's
 * cell right then left, and up then down, through WallSetModel.CoordinatesToID. Each run of more
 * than one wall becomes a row in RowIDToWallIDs, and WallIDToRowIDs lists the rows each wall
 * belongs to, so a wall at a corner can be in two rows. Selected walls are found at their selected
 * view coordinates. Separate processed lists for each axis stop a run from being built twice. Row
 * IDs start at 1 and are shared by both axes.
 */
using strange.extensions.command.impl;
using System;
using System.Collections.Generic;
using UnityEngine;


namespace jalnemex.strategy.entity.wall
{
    public class GenerateWallViewRowsCommand : Command
    {
        [Inject]
        public EntityService EntityService { get; set; }
        [Inject]
        public WallService WallService { get; set; }
        [Inject]
        public WallSetModel WallSetModel { get; set; }
        [Inject]
        public jalnemex.strategy.scene.map.MapService MapService { get; set; }

        /// <summary>
        /// A snapshot of the view instance keys taken at the start of Execute, so the loop does not
        /// enumerate the model's dictionary.
        /// </summary>
        private List<int> wallIDs;
        /// <summary>
        /// Walls already placed in a horizontal run.
        /// </summary>
        private List<int> processedWallIDs;
        /// <summary>
        /// Walls already placed in a vertical run.
        /// </summary>
        private List<int> verticalProcessedWallIDs;

        /// <summary>
        /// Scratch corner positions used only by DrawWall.
        /// </summary>
        private Vector2 pUp;
        private Vector2 pLeft;
        private Vector2 pRight;
        private Vector2 pDown;

        public override void Execute()
        {
            // Both maps are rebuilt in full, so they are emptied before any row is added.
            WallSetModel.WallIDToRowIDs.Clear();
            WallSetModel.RowIDToWallIDs.Clear();
            wallIDs = new List<int>(this.WallSetModel.WallViewInstances.Keys);
            processedWallIDs = new List<int>();
            verticalProcessedWallIDs = new List<int>();
            int rowID = 1;
            List<int> row;
            Vector2 rightmostWallCoordinates;
            foreach (int wallID in this.wallIDs)
            {
                // A wall is skipped only once it has been covered on both axes.
                if (!processedWallIDs.Contains(wallID) || !verticalProcessedWallIDs.Contains(wallID))
                {
                    rightmostWallCoordinates = GetWallCoordinates(wallID);
                    // A wall reported at x = float.MinValue gets no row on either axis.
                    if (rightmostWallCoordinates.x == float.MinValue)
                    {
                        continue;
                    }
                    row = new List<int>();
                    if (!processedWallIDs.Contains(wallID))
                    {
                        // Both walks start at this wall, and the row ignores the repeated start
                        // ID. For example, with walls at (3,5), (4,5) and (5,5) and the start at
                        // (4,5), the row becomes [ID at (4,5), ID at (5,5), ID at (3,5)]. Its
                        // order is therefore not spatial.
                        AddWallsToList(row, processedWallIDs, wallID, rightmostWallCoordinates, Vector2.right);
                        AddWallsToList(row, processedWallIDs, wallID, rightmostWallCoordinates, Vector2.left);
                    }
                    // A lone wall forms no row and does not advance rowID, but it stays marked as
                    // processed for this axis.
                    if (row.Count > 1)
                    {
                        AddRowToWallsMapping(rowID, row);
                        AddWallToRowsMapping(rowID, row);
                        rowID++;
                    }
                    row = new List<int>();
                    if (!verticalProcessedWallIDs.Contains(wallID))
                    {
                        AddWallsToList(row, verticalProcessedWallIDs, wallID, rightmostWallCoordinates, Vector2.up);
                        AddWallsToList(row, verticalProcessedWallIDs, wallID, rightmostWallCoordinates, Vector2.down);
                    }
                    if (row.Count > 1)
                    {
                        AddRowToWallsMapping(rowID, row);
                        AddWallToRowsMapping(rowID, row);
                        rowID++;
                    }
                }
            }
        }

        private void AddRowToWallsMapping(int rowID, List<int> wallIDs)
        {
            WallSetModel.RowIDToWallIDs.Add(rowID, wallIDs);
        }

        private void AddWallToRowsMapping(int rowID, List<int> wallIDs)
        {
            foreach (int wallID in wallIDs)
            {
                if (!WallSetModel.WallIDToRowIDs.ContainsKey(wallID))
                {
                    WallSetModel.WallIDToRowIDs.Add(wallID, new List<int>());
                }
                WallSetModel.WallIDToRowIDs[wallID].Add(rowID);
            }
            
        }

        private void AddWallsToList(List<int> tmpRow, List<int> processedWallIDs, int wallID, Vector2 wallCoordinates, Vector2 direction)
        {
            // The loop body runs for the given wallID first. The increment step then looks up the
            // next cell before i++. A walk ends at the first empty cell (-1) or after 100 walls in
            // that direction.
            for (int i = 0; i < 100 && wallID != -1; wallID = GetCoordinatesWallID(wallCoordinates), i++)
            {
                if (!tmpRow.Contains(wallID))
                {
                    tmpRow.Add(wallID);
                }
                if(!processedWallIDs.Contains(wallID))
                {
                    processedWallIDs.Add(wallID);
                }
                wallCoordinates += direction;
            }
        }

        /// <summary>
        /// A selected or multi-selected wall is located where it is being shown while selected, not
        /// at its stored view position.
        /// </summary>
        private Vector2 GetWallCoordinates(int wallID)
        {
            Vector2 tmpCoordinates = Vector2.zero;
            if (EntityService.IsSelected(wallID) || EntityService.IsOneOfMultiSelected(wallID))
            {
                tmpCoordinates = EntityService.GetSelectedViewCoordinates(wallID);
            }
            else
            {
                tmpCoordinates = EntityService.GetViewCoordinates(wallID);
            }
            return tmpCoordinates;
        }

        private int GetCoordinatesWallID(Vector2 coordinates)
        {
            int tmpWallID = -1;
            tmpWallID = WallSetModel.CoordinatesToID.ContainsKey(coordinates) ? 
                WallSetModel.CoordinatesToID[coordinates] : -1;
            // A selected wall whose selected position differs from this cell counts as absent
            // here. A wall moved away while selected therefore breaks the row at its old cell.
            if (EntityService.IsSelected(tmpWallID) || EntityService.IsOneOfMultiSelected(tmpWallID))
            {
                if (EntityService.GetSelectedViewCoordinates(tmpWallID) != coordinates)
                {
                    tmpWallID = -1;
                }
            }
            return tmpWallID;
        }

        /// <summary>
        /// Draws the four edges of the grid cell as debug lines lasting 1000 seconds. The corners
        /// are the cell's own coordinates, one step up, one step right, and one step up and right,
        /// each mapped to world space by MapService.GetPosition.
        /// </summary>
        private void DrawWall(Vector2 coordinates, Color color)
        {
            pUp = MapService.GetPosition(coordinates);
            pLeft = MapService.GetPosition(coordinates + Vector2.up);
            pRight = MapService.GetPosition(coordinates + Vector2.right);
            pDown = MapService.GetPosition(coordinates + Vector2.up + Vector2.right);
            Debug.DrawLine(pUp, pLeft, color, 1000);
            Debug.DrawLine(pUp, pRight, color, 1000);
            Debug.DrawLine(pLeft, pDown, color, 1000);
            Debug.DrawLine(pRight, pDown, color, 1000);
        }
    }

    /// <summary>
    /// A signal with no payload.
    /// </summary>
    public class GenerateWallViewRowsSignal : strange.extensions.signal.impl.Signal
    {

    }
}
