/*
 * Converts between map tile coordinates and world positions using the tile sizes and Matrix held
 * in MapModel, and resolves which entity lies under a world point. Tile-to-world scales x by
 * TileWidthWorld and y by the negated TileHeightWorld, then applies Matrix; world-to-tile reverses
 * this with Matrix.inverse and flooring. The placement helpers work on int arrays laid out like
 * PlacementMask and fit together in this order. MapModel's multiplication result gives 1/0/-2
 * cells, the convolution keeps cells where a whole entity fits, culling zeroes off-screen cells
 * and FindViableCoordinates picks one near the mask centre.
 */
using UnityEngine;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.entity;
using System.Collections.Generic;
using System;
using jalnemex.strategy.core;

namespace jalnemex.strategy.scene.map
{
    public class MapService
    {
        [Inject] public MapModel MapModel { get; set; }

        [Inject] public CameraModel CameraModel { get; set; }

        /// <summary>
        /// Shifts coordinates by the pivot offset for this entity size before converting;
        /// GetCenterPosition uses half that offset.
        /// </summary>
        public Vector3 GetPositionWithOffset(Vector2 coordinates, int size)
        {
            Vector2 offset = this.GetCoordinateOffset(size);

            coordinates += offset;

            return this.GetPosition(coordinates);
        }

        public Vector3 GetPositionWithOffset(Coordinate coordinates, int size)
        {
            return GetPositionWithOffset(new Vector2(coordinates.X, coordinates.Y), size);
        }

        public Vector3 GetPosition(Coordinate coordinates)
        {
            return GetPosition(new Vector2(coordinates.X, coordinates.Y));
        }

        /// <summary>
        /// Floored tile coordinates cast to int; points left of or above the map give negative
        /// values, which are not clamped.
        /// </summary>
        public Coordinate GetCoordinateFromWorldPosition(Vector3 worldPosition)
        {
            var coordinates = ConvertWorldToMapTileCoordinates(worldPosition);

            var x = (int) coordinates.x;
            var y = (int) coordinates.y;

            return new Coordinate(x, y);
        }

        /// <summary>
        /// The incoming z is discarded: z is rebuilt as y × SinNegativeAlpha before the inverse of
        /// Matrix is applied. Matrix.inverse is recomputed on each call.
        /// </summary>
        public Vector3 ConvertWorldToMapPosition(Vector3 worldPosition)
        {
            Vector3 result = worldPosition;

            result.z = result.y * this.MapModel.SinNegativeAlpha;

            result = this.MapModel.Matrix.inverse.MultiplyPoint(result);

            return result;
        }

        /// <summary>
        /// Map y grows negative downward, so the row is -(floor(y / height) + 1); e.g. with height
        /// 1, map y -2.3 floors to -3 and gives row 2, while y -0.1 gives row 0.
        /// </summary>
        public Vector2 ConvertWorldToMapTileCoordinates(Vector3 worldPosition)
        {
            Vector3 mapPosition = ConvertWorldToMapPosition(worldPosition);

            Vector2 result = new Vector2(
                Mathf.Floor(mapPosition.x / this.MapModel.TileWidthWorld),
                -(Mathf.Floor(mapPosition.y / this.MapModel.TileHeightWorld) + 1)
            );

            return result;
        }

        /// <summary>
        /// Same as ConvertWorldToMapTileCoordinates with half-size tiles, which yields cells of the
        /// double-resolution selection grid.
        /// </summary>
        public Vector2 ConvertWorldToSelectionMapTileCoordinates(Vector3 worldPosition)
        {
            Vector3 mapPosition = ConvertWorldToMapPosition(worldPosition);

            Vector2 result = new Vector2(
                Mathf.Floor(mapPosition.x / (this.MapModel.TileWidthWorld * 0.5f)),
                -(Mathf.Floor(mapPosition.y / (this.MapModel.TileHeightWorld * 0.5f)) + 1)
            );

            return result;
        }

        public Vector3 GetCenterPosition(Vector2 coordinates, int size)
        {
            Vector2 offset = this.GetCoordinateOffset(size) * 0.5f;
            coordinates += offset;
            return this.GetPosition(coordinates);
        }

        /// <summary>
        /// E.g. with tile width 1 and height 0.5, coordinates (2, 3) become (2, -1.5) before
        /// Matrix; z of the returned position is always 0.
        /// </summary>
        public Vector3 GetPosition(Vector2 coordinates)
        {
            Vector2 position = coordinates;
            position.x *= this.MapModel.TileWidthWorld;
            position.y *= -(this.MapModel.TileHeightWorld);

            position = this.MapModel.Matrix.MultiplyPoint(position);

            Vector3 worldPosition = new Vector2(position.x, position.y);

            return worldPosition;
        }

        public Vector2 GetCoordinateOffset(int size)
        {
            Vector2 coordinateOffset = Vector2.zero;
            if (this.MapModel.EntityPivotCoordinateOffset.ContainsKey(size))
            {
                coordinateOffset = this.MapModel.EntityPivotCoordinateOffset[size];
            }

            return coordinateOffset;
        }

        public int GetMovementOrderOffset()
        {
            return this.MapModel.MovementOrderOffset;
        }

        /// <summary>
        /// Resolves in three steps: a hit in MapModel's selected-entity tile list, then the
        /// EntityMask value at the map tile, then the SelectionMask value at the selection cell.
        /// Each later step runs only while the result is still -1, so a border tile (-2) stops the
        /// search, and an empty tile can still resolve to an entity through its selection margin.
        /// Returns -1 when all three miss.
        /// </summary>
        public int GetEntityIDAtWorldPosition(Vector3 _worldPosition)
        {
            Vector2 position = ConvertWorldToSelectionMapTileCoordinates(_worldPosition);
            Vector2 truePosition = ConvertWorldToMapTileCoordinates(_worldPosition);

            bool validPosition = position.x >= 0 &&
                                 position.x < this.MapModel.SelectionColumnCount &&
                                 position.y >= 0 &&
                                 position.y < this.MapModel.SelectionRowCount;

            int position1D =
                validPosition ? Mathf.FloorToInt(position.y * this.MapModel.SelectionColumnCount + position.x) : -1;

            int entityIndex = -1;
            int entityID = -1;

            // first we check to see if we have touched the entity before touching
            // the entity tiles

            if (this.MapModel.SelectedEntityTileCoordinates.Contains(truePosition))
            {
                entityIndex = this.MapModel.SelectedEntityTileCoordinates.IndexOf(truePosition);
                entityID = this.MapModel.SelectedEntityTileIDs[entityIndex];
            }

            // stop here so we can get tiles underneath
            if (entityID == -1)
            {
                entityID = GetEntityIDAtWorldPositionIgnoringSelectionMask(_worldPosition);
            }

            if (entityID == -1)
            {
                if (position1D >= 0 && position1D < this.MapModel.SelectionMask.Length)
                {
                    entityID = this.MapModel.SelectionMask[position1D];
                }
            }

            return entityID;
        }

        /// <summary>
        /// Returns the EntityMask value at the tile under the point, or -1 off the grid.
        /// </summary>
        public int GetEntityIDAtWorldPositionIgnoringSelectionMask(Vector3 _worldPosition)
        {
            Vector2 truePosition = ConvertWorldToMapTileCoordinates(_worldPosition);

            bool validPosition = truePosition.x >= 0 &&
                                 truePosition.x < this.MapModel.ColumnCount &&
                                 truePosition.y >= 0 &&
                                 truePosition.y < this.MapModel.RowCount;

            int position1D =
                validPosition ? Mathf.FloorToInt(truePosition.y * this.MapModel.ColumnCount + truePosition.x) : -1;

            int entityID = -1;

            if (entityID == -1)
            {
                if (position1D >= 0 && position1D < this.MapModel.EntityMask.Length)
                {
                    entityID = this.MapModel.EntityMask[position1D];
                }
            }

            return entityID;
        }

        /// <summary>
        /// For each cell, sums the entitySize × entitySize window whose top-left is that cell and
        /// writes 1 only if the sum equals entitySize squared. With inputs of 1, 0 or -2, as
        /// GetPlacementMaskMultiplicationResult gives, that means every window cell is 1. Window
        /// cells past the right or bottom edge are skipped, so windows hanging off the area give 0.
        /// E.g. size 2 with window 1, 1, 1, 0 sums to 3, not 4, giving 0.
        /// </summary>
        public int[] ConvolvePlacementAreaWithEntityArea(int[] placementArea, int entitySize)
        {
            int[] result = new int[placementArea.Length];
            int maskColumnCount = this.MapModel.PlacementMaskColumnCount;
            int total = 0;
            int index = 0;
            string log = String.Empty;
            int realMaskPositionX = 0;
            int realMaskPositionY = 0;
            for (int maskIndex = 0; maskIndex < placementArea.Length; maskIndex++)
            {
                total = 0;

                realMaskPositionX = Mathf.FloorToInt(maskIndex % maskColumnCount);
                realMaskPositionY = Mathf.FloorToInt(maskIndex / maskColumnCount);

                for (int cellY = 0; cellY < entitySize; cellY++)
                {
                    for (int cellX = 0; cellX < entitySize; cellX++)
                    {
                        // Keeps a window from wrapping onto the start of the next row.
                        if (realMaskPositionX + cellX < maskColumnCount)
                        {
                            index = Mathf.FloorToInt((realMaskPositionY + cellY) * maskColumnCount +
                                                     (realMaskPositionX + cellX));
                            if (index < placementArea.Length)
                            {
                                total += placementArea[index];
                            }
                        }
                    }
                }

                result[maskIndex] = total == entitySize * entitySize ? 1 : 0;

                if (maskIndex != 0 && realMaskPositionX == 0)
                {
                    log += "\n";
                }

                log += result[maskIndex] + ", ";
            }

            Debug.Log(log);

            return result;
        }

        /// <summary>
        /// Zeroes, in place, cells whose top-left corner falls outside the camera's world-space
        /// view rectangle, taken from the screen corners (0, 0) and (pixelWidth, pixelHeight). The
        /// corner is computed as GetPosition does, offset by startCoordinates.
        /// </summary>
        public void CullToVisibleTiles(Vector2 startCoordinates, ref int[] placementAreaConvolved)
        {
            Vector3 cameraBoundingBoxMin = this.CameraModel.Camera.ScreenToWorldPoint(Vector3.zero);
            Vector3 cameraBoundingBoxMax =
                this.CameraModel.Camera.ScreenToWorldPoint(new Vector3(this.CameraModel.Camera.pixelWidth,
                    this.CameraModel.Camera.pixelHeight, 0)
                );

            Bounds cameraBoundingBox = new Bounds();
            cameraBoundingBox.min = cameraBoundingBoxMin;
            cameraBoundingBox.max = cameraBoundingBoxMax;

            Vector3 upperLeftCoordinate = Vector3.zero;
            Vector3 upperLeftWorldPositionToMapCoordinate = Vector3.zero;
            int index = 0;

            for (int rows = 0; rows < this.MapModel.PlacementMaskColumnCount; rows++)
            {
                for (int cols = 0; cols < this.MapModel.PlacementMaskRowCount; cols++)
                {
                    upperLeftCoordinate.x = (startCoordinates.x + cols) * this.MapModel.TileWidthWorld;
                    upperLeftCoordinate.y = -(startCoordinates.y + rows) * this.MapModel.TileHeightWorld;
                    upperLeftWorldPositionToMapCoordinate = this.MapModel.Matrix.MultiplyPoint(upperLeftCoordinate);
                    // z is copied from the box corner so the containment test turns on x and y.
                    upperLeftWorldPositionToMapCoordinate.z = cameraBoundingBoxMin.z;

                    if (!cameraBoundingBox.Contains(upperLeftWorldPositionToMapCoordinate))
                    {
                        index = Mathf.FloorToInt((rows * this.MapModel.PlacementMaskColumnCount) + cols);
                        if (index < placementAreaConvolved.Length)
                        {
                            placementAreaConvolved[index] = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches outward from the mask centre in square rings of side 1, 3, 5 and so on,
        /// returning the first cell whose area value is 1, or (-1, -1) if none is found. Within a
        /// ring, cells are tried in order of squared distance from mask cell (0, 0). The result is
        /// in mask-cell coordinates, not map coordinates. E.g. a 7 × 5 mask has centre (3, 2): the
        /// first pass tries only (3, 2), the next the ring from (2, 1) to (4, 3).
        /// </summary>
        public Vector2 FindViableCoordinates(int[] area, int areaColumnCount)
        {
            Vector2 anchor = Vector2.zero;
            anchor.x = Mathf.FloorToInt(this.MapModel.PlacementMaskColumnCount * 0.5f);
            anchor.y = Mathf.FloorToInt(this.MapModel.PlacementMaskRowCount * 0.5f);

            Vector2 offset, start, end;
            int index = 0;
            int position1D = -1;

            Vector2 position = Vector2.one * -1;

            List<Vector2> positions = new List<Vector2>();

            // Ends as soon as a cell is found, or once the ring side exceeds both mask dimensions.
            for (int i = 1; (i <= this.MapModel.PlacementMaskColumnCount || i <= this.MapModel.PlacementMaskRowCount) && position1D < 0; i += 2)
            {
                positions.Clear();

                offset = Vector2.one * Mathf.FloorToInt(i * 0.5f);
                start = anchor - offset;
                end = anchor + offset;

                Vector2 addPosition = Vector2.zero;

                // Side loops run from start up to but not including end, skipping cells outside
                // the mask dimensions and duplicates.
                for (int x = (int) start.x; x < end.x; x++)
                {
                    if (x >= 0 && start.y >= 0 &&
                        x < this.MapModel.PlacementMaskColumnCount && start.y < this.MapModel.PlacementMaskRowCount)
                    {
                        addPosition = new Vector2(x, start.y);
                        if (!positions.Contains(addPosition))
                        {
                            positions.Add(addPosition);
                        }
                    }

                    if (x >= 0 && end.y >= 0 &&
                        x < this.MapModel.PlacementMaskColumnCount && end.y < this.MapModel.PlacementMaskRowCount)
                    {
                        addPosition = new Vector2(x, end.y);
                        if (!positions.Contains(addPosition))
                        {
                            positions.Add(addPosition);
                        }
                    }
                }

                for (int y = (int) start.y; y < end.y; y++)
                {
                    if (start.x >= 0 && y >= 0 &&
                        start.x < this.MapModel.PlacementMaskColumnCount && y < this.MapModel.PlacementMaskRowCount)
                    {
                        addPosition = new Vector2(start.x, y);
                        if (!positions.Contains(addPosition))
                        {
                            positions.Add(addPosition);
                        }
                    }

                    if (end.x >= 0 && y >= 0 &&
                        end.x < this.MapModel.PlacementMaskColumnCount && y < this.MapModel.PlacementMaskRowCount)
                    {
                        addPosition = new Vector2(end.x, y);
                        if (!positions.Contains(addPosition))
                        {
                            positions.Add(addPosition);
                        }
                    }
                }

                // Adds the far corner, which the side loops leave out; for the side-1 ring this is
                // the centre itself.
                positions.Add(end);

                positions.Sort((Vector2 a, Vector2 b) => { return a.sqrMagnitude.CompareTo(b.sqrMagnitude); });

                for (int p = 0; p < positions.Count && position1D < 0; p++)
                {
                    // index < area.Length guards the far corner, which is added without the bounds
                    // checks the side cells get.
                    index = Mathf.FloorToInt(positions[p].y * areaColumnCount + positions[p].x);

                    if (index < area.Length && area[index] == 1)
                    {
                        position1D = index;
                        position = positions[p];
                    }
                }
            }

            return position;
        }

        public bool IsEntityPlacable(int entityID, Vector2 coordinates, int size)
        {
            return this.MapModel.IsEntityPlaceable(entityID, coordinates, size);
        }
    }
}
