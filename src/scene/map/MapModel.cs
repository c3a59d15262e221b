/*
 * Holds a map's tile grid and several row-major masks built from it, and answers occupancy
 * questions against them. UpdateEntityMask rebuilds EntityMask from the entities in
 * EntitySetModel, writing each entity's ID and type over its square footprint. It then stamps
 * border tiles and derives the double-resolution SelectionMask from the result. Placement checks
 * read EntityMask, where -1 marks a tile with no entity, -2 a border tile and any other value an
 * entity ID. The grid sizes and mask arrays must be set up, as MapModelDeserializer does, before
 * any of these methods run.
 */
using System.Collections.Generic;
using jalnemex.core;
using jalnemex.core.repositories;
using UnityEngine;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.core;
using jalnemex.core.pools;

namespace jalnemex.strategy.scene.map
{
    public class MapModel
    {
        public int PlacementMaskRowCount { get; set; }
        public int PlacementMaskColumnCount { get; set; }
        /// <summary>
        /// Grid width; cell (x, y) lives at flat index y * ColumnCount + x in Tiles, EntityMask and
        /// TypeMask.
        /// </summary>
        public int ColumnCount;
        public int RowCount;
        /// <summary>
        /// Read back through MapService.GetMovementOrderOffset.
        /// </summary>
        public int MovementOrderOffset;
        public int[] Tiles;
        /// <summary>
        /// Per-cell occupant: an entity ID, -1 for an empty tile, or -2 for a border tile after
        /// UpdateEntityMask.
        /// </summary>
        public int[] EntityMask;
        /// <summary>
        /// Per-cell entity type code, written alongside EntityMask by FillEntityMaskArea.
        /// </summary>
        public int[] TypeMask;
        /// <summary>
        /// Twice ColumnCount; the selection grid splits every map cell into a 2 × 2 block.
        /// </summary>
        public int SelectionColumnCount;
        public int SelectionRowCount;
        /// <summary>
        /// Selection-grid copy of EntityMask, widened by UpdateSelectionMask so cells next to
        /// certain 1x1 entities also resolve to those entities.
        /// </summary>
        public int[] SelectionMask;
        /// <summary>
        /// Pattern of PlacementMaskRowCount × PlacementMaskColumnCount values that
        /// GetPlacementMaskMultiplicationResult overlays on the map.
        /// </summary>
        public int[] PlacementMask;

        public MapBackgroundModel BackgroundModel;

        /// <summary>
        /// World size of one tile before Matrix is applied; MapService scales x by the width and y
        /// by the negated height.
        /// </summary>
        public float TileWidthWorld;
        public float TileHeightWorld;

        public int TileWidthIso;
        public int TileHeightIso;

        /// <summary>
        /// Maps scaled tile space to world space in MapService; its inverse takes world points
        /// back.
        /// </summary>
        public Matrix4x4 Matrix;

        public float Alpha;
        public float Beta;
        /// <summary>
        /// Multiplied by a world y to fill in z before the inverse of Matrix is applied.
        /// </summary>
        public float SinNegativeAlpha;

        /// <summary>
        /// Parallel to SelectedEntityTileCoordinates: entry i is the ID that owns coordinate i, so
        /// both lists must change together.
        /// </summary>
        public List<int> SelectedEntityTileIDs = new List<int>();
        public List<Vector2> SelectedEntityTileCoordinates;
        public Vector2 TouchedEntityTileOffset;

        /// <summary>
        /// Tile offset keyed by entity size; MapService falls back to zero for sizes not present.
        /// </summary>
        public Dictionary<int, Vector2> EntityPivotCoordinateOffset;

        /// <summary>
        /// Supplies the Size of each entity type for the placement checks in UpdateEntityMask.
        /// </summary>
        [Inject] public IComponentRepository<EntityViewImmutableModel, EntityType> EntityViewImmutableModels { get; set; }
        [Inject] public EntitySetModel EntitySetModel { get; set; }

        /// <summary>
        /// Only Border is compared against Tiles, in UpdateEntityMask.
        /// </summary>
        private enum TileType
        {
            Empty = 0,
            Border = 2
        }

        /// <summary>
        /// Resetting every cell to -1 first keeps removed or moved entities from leaving stale IDs
        /// behind.
        /// </summary>
        public void UpdateEntityMask()
        {
            Dictionary<int, EntityMutableModel> entities = EntitySetModel.EntityInstances;
            for (int i = 0; i < EntityMask.Length; i++)
            {
                EntityMask[i] = -1;
            }

            foreach (KeyValuePair<int, EntityMutableModel> keyValue in entities)
            {
                EntityMutableModel entityModel = keyValue.Value;
                EntityType type = entityModel.Type;
                EntityViewImmutableModel immutable = EntityViewImmutableModels.GetByOwner(type);

                // IsEntityPlaceable reads the mask as filled so far, so when two entities overlap,
                // the one enumerated first keeps the cells and the later one is not written.
                if (IsEntityPlaceable(entityModel.ID, entityModel.Coordinates, immutable.Size))
                {
                    FillEntityMaskArea(keyValue.Value, immutable.Size, entityModel.ID);
                }
            }

            // Border tiles are stamped after the entities, so a border overrides any entity
            // written over it.
            for (int i = 0; i < EntityMask.Length; i++)
            {
                if (Tiles[i] == (int) TileType.Border)
                {
                    EntityMask[i] = -2;
                }
            }

            // Runs last so the selection grid sees the border stamps as -2.
            UpdateSelectionMask(entities);
        }

        /// <summary>
        /// Entity type codes whose occupied cells get a selection margin in UpdateSelectionMask.
        /// </summary>
        public static readonly HashSet<int> EntityTypes1x1 = new HashSet<int>
        {
            40300,
            40500,
            40700,
            40900,
            41300,
        };

        /// <summary>
        /// Works in two passes over SelectionMask. The first copies every EntityMask value into its
        /// 2 × 2 selection block; e.g. with ColumnCount 10, map cell (3, 1) fills selection cells
        /// (6, 2), (7, 2), (6, 3) and (7, 3). The second adds a margin around the cells of 1x1
        /// types.
        /// </summary>
        private void UpdateSelectionMask(Dictionary<int, EntityMutableModel> entityInstances)
        {
            // Cells of this type never receive another entity's margin; the same code is in
            // EntityTypes1x1, so such cells still get margins of their own.
            const int UNTOUCHABLE_TILE_TYPE = 40300;

            int index = 0;

            for (int y = 0; y < RowCount; y++)
            {
                for (int x = 0; x < ColumnCount; x++)
                {
                    index = y * ColumnCount + x; // row-major matrix

                    // adding every entity to the selection mask
                    for (int cellY = 0; cellY < 2; cellY++)
                    {
                        for (int cellX = 0; cellX < 2; cellX++)
                        {
                            SetMaskValue(EntityMask[index], ref SelectionMask,
                                (x * 2) + cellX,
                                (y * 2) + cellY,
                                SelectionColumnCount);
                        }
                    }
                }
            }

            int otherIndex = 0;
            int otherX = 0;
            int otherY = 0;
            int otherEntityID = 0;

            for (int y = 0; y < SelectionRowCount; y++)
            {
                for (int x = 0; x < SelectionColumnCount; x++)
                {
                    // Maps a selection cell back to its map cell; e.g. selection (7, 3) gives map
                    // (3, 1).
                    index = (int) (y * 0.5f) * ColumnCount + (int) (x * 0.5f);

                    // The source test reads EntityMask, not SelectionMask, so margins written in
                    // this pass never spread margins of their own.
                    if (EntityMask[index] >= 0 && EntityTypes1x1.Contains(TypeMask[index]))
                    {
                        // adding borders for single grids to the selection mask
                        // this is for different entities that are 1x1 in grid size
                        for (int cellY = -1; cellY < 3; cellY++)
                        {
                            for (int cellX = -1; cellX < 3; cellX++)
                            {
                                if (cellX == 2 && cellY == -1)
                                    continue;
                                if (cellX == -1 && cellY == 2)
                                    continue;
                                // With the two skipped corners this leaves eight (cellX, cellY)
                                // offsets: (-1,0), (0,-1), (1,0), (2,0), (0,1), (2,1), (0,2) and
                                // (1,2), applied around every selection cell of the entity.
                                if (Mathf.Abs(cellY) != Mathf.Abs(cellX))
                                {
                                    // Casting truncates toward zero, so an offset of -1 from row
                                    // or column 0 maps to map row or column 0 rather than -1.
                                    otherY = (int) ((y + cellY) * 0.5f);
                                    otherX = (int) ((x + cellX) * 0.5f);

                                    otherIndex = otherY * ColumnCount + otherX;

                                    // The TypeMask lookup comes last so short-circuiting skips it
                                    // for targets off the selection grid, whose otherIndex can run
                                    // past the array end.
                                    if ((y + cellY >= 0) && (x + cellX >= 0)
                                                        && (y + cellY < SelectionRowCount) &&
                                                        (x + cellX < SelectionColumnCount)
                                                        && TypeMask[otherIndex] != UNTOUCHABLE_TILE_TYPE)
                                    {
                                        // Only empty (-1), border (-2) or wall cells are
                                        // overwritten, so a margin never covers another entity's
                                        // own cells or a margin already written for a non-wall
                                        // entity.
                                        otherEntityID = SelectionMask[(y + cellY) * SelectionColumnCount + (x + cellX)];

                                        // leave space for actual entities
                                        if (otherEntityID < 0 || entityInstances[otherEntityID].Type ==
                                            EntityType.Wall)
                                        {
                                            SetMaskValue(EntityMask[index], ref SelectionMask, (x + cellX),
                                                (y + cellY),
                                                SelectionColumnCount);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Row-major write with no bounds check; callers keep x and y inside the grid.
        /// </summary>
        private void SetMaskValue(int value, ref int[] mask, int x, int y, int columnCount)
        {
            mask[y * columnCount + x] = value;
        }

        /// <summary>
        /// Writes the entity's ID into EntityMask and its type code into TypeMask over the same
        /// size × size square at its coordinates.
        /// </summary>
        public void FillEntityMaskArea(EntityMutableModel model, int size, int id)
        {
            // fill entity mask with entity id
            FillMaskArea(ref EntityMask, model.Coordinates, size, id);

            // fill type mask with entity type
            FillMaskArea(ref TypeMask, model.Coordinates, size, (int) model.Type);
        }

        /// <summary>
        /// Empties both parallel lists together so their indices stay aligned.
        /// </summary>
        public void ClearSelectedEntityTiles()
        {
            SelectedEntityTileCoordinates.Clear();
            SelectedEntityTileIDs.Clear();
        }

        /// <summary>
        /// Appends a size × size block of coordinates, each paired with id. Nothing is
        /// deduplicated, and MapService takes the first match by IndexOf, so a tile filled twice
        /// resolves to the ID added first.
        /// </summary>
        public void FillSelectedEntityTiles(Vector2 position, int size, int id)
        {
            for (int y = 0; y < size; y++)
            {
                for (int x = 0; x < size; x++)
                {
                    SelectedEntityTileCoordinates.Add(new Vector2(position.x + x, position.y + y));
                    SelectedEntityTileIDs.Add(id);
                }
            }
        }

        /// <summary>
        /// Writes id over a size × size square whose top-left is position; e.g. ColumnCount 10,
        /// position (3, 2), size 2 writes indices 23, 24, 33 and 34. Only indices from 1 to
        /// mask.Length - 1 are written.
        /// </summary>
        private void FillMaskArea(ref int[] mask, Vector2 position, int size, int id)
        {
            int position1D;

            for (int y = 0; y < size; y++)
            {
                for (int x = 0; x < size; x++)
                {
                    position1D = Mathf.FloorToInt((position.y + y) * ColumnCount + (position.x + x));

                    if (position1D > 0 && position1D < mask.Length)
                    {
                        mask[position1D] = id;
                    }
                }
            }
        }

        /// <summary>
        /// Appends the distinct EntityMask values under a size × size square to buffer in the order
        /// first met, without clearing buffer. Indices outside 1 to EntityMask.Length - 1 are
        /// skipped, so an area wholly off the map adds nothing. The pooled set is returned with
        /// Free before the method exits.
        /// </summary>
        public void GetEntityMaskAreaIDs(Vector2 position, int size, List<int> buffer)
        {
            int position1D;
            PooledHashSet<int> set = PooledHashSet<int>.GetInstance();

            for (int y = 0; y < size; y++)
            {
                for (int x = 0; x < size; x++)
                {
                    position1D = Mathf.FloorToInt((position.y + y) * ColumnCount + (position.x + x));

                    if (position1D > 0 && position1D < EntityMask.Length)
                    {
                        int entityID = EntityMask[position1D];

                        if (!set.Contains(entityID))
                        {
                            set.Add(entityID);
                            buffer.Add(entityID);
                        }
                    }
                }
            }

            set.Free();
        }

        /// <summary>
        /// Returns the distinct row-major indices of a size × size square in a new list; there is
        /// no bounds check, so indices may fall outside the grid.
        /// </summary>
        public List<int> GetTileIDsAtPositionAndSize(Vector2 position, int size)
        {
            int position1D;
            List<int> tileIDs = new List<int>();

            for (int y = 0; y < size; y++)
            {
                for (int x = 0; x < size; x++)
                {
                    position1D = Mathf.FloorToInt((position.y + y) * ColumnCount + (position.x + x));

                    if (!tileIDs.Contains(position1D))
                    {
                        tileIDs.Add(position1D);
                    }
                }
            }

            return tileIDs;
        }

        /// <summary>
        /// Lays PlacementMask over the map with its top-left cell at startPosition and returns one
        /// value per mask cell, row-major by PlacementMaskColumnCount. Off-map cells get -2;
        /// otherwise a cell gets 1 when mask value times EntityMask value is -1, else 0. E.g. mask
        /// 1 over an empty cell (-1) gives 1, mask 1 over entity 5 gives 0, and mask 0 gives 0. The
        /// grid is also written to Debug.Log.
        /// </summary>
        public int[] GetPlacementMaskMultiplicationResult(Vector2 startPosition)
        {
            Vector2 position = Vector2.zero;
            int entityMaskPosition1D = 0;
            int position1D = 0;
            int[] multiplicationResults = new int[PlacementMask.Length];
            string log = string.Empty;

            for (int row = 0; row < PlacementMaskRowCount; row++)
            {
                for (int col = 0; col < PlacementMaskColumnCount; col++)
                {
                    position.x = startPosition.x + col;
                    position.y = startPosition.y + row;

                    position1D = Mathf.FloorToInt((row * PlacementMaskColumnCount) + col);

                    if (position.x >= 0 && position.y >= 0 && position.x < ColumnCount && position.y < RowCount)
                    {
                        entityMaskPosition1D = Mathf.FloorToInt(position.y * ColumnCount + position.x);

                        multiplicationResults[position1D] = PlacementMask[position1D] * EntityMask[entityMaskPosition1D];

                        multiplicationResults[position1D] = multiplicationResults[position1D] == -1 ? 1 : 0;
                    }
                    else
                    {
                        multiplicationResults[position1D] = -2;
                    }

                    log += multiplicationResults[position1D] + ", ";
                }

                log += "\n";
            }

            Debug.Log(log);

            return multiplicationResults;
        }

        /// <summary>
        /// Returns true when, for every index i, coordinates[i] passes IsEntityPlaceable for at
        /// least one pair (entityIDs[j], sizes[j]); an empty entityIDs list returns true.
        /// coordinates and sizes need at least entityIDs.Count entries.
        /// </summary>
        internal bool AreEntitiesPlaceable(List<int> entityIDs, List<Vector2> coordinates, List<int> sizes)
        {
            bool placable = true;
            bool currentEntityPlacable = true;
            for (int i = 0; i < entityIDs.Count; i++)
            {
                currentEntityPlacable = false;
                for (int j = 0; j < entityIDs.Count; j++)
                {
                    if (IsEntityPlaceable(entityIDs[j], coordinates[i], sizes[j]))
                    {
                        currentEntityPlacable = true;
                    }
                }

                if (!currentEntityPlacable)
                {
                    placable = false;
                }
            }

            return placable;
        }

        /// <summary>
        /// Placeable when the top-left coordinate is inside the grid and the footprint holds only
        /// empty tiles (-1), only entityID, or exactly those two. E.g. IDs [-1, 7] pass for entity
        /// 7, while [-1, -2] or [7, 9] fail. An empty ID list fails all three tests. The pooled
        /// list is freed before returning.
        /// </summary>
        public bool IsEntityPlaceable(int entityID, Vector2 coordinates, int size)
        {
            List<int> entities = ListPool<int>.Allocate();
            GetEntityMaskAreaIDs(coordinates, size, entities);

            bool justFloor = entities.Count == 1 && entities[0] == -1;
            bool justEntity = entities.Count == 1 && entities[0] == entityID;
            bool floorAndEntity = entities.Count == 2 && entities.Contains(-1) && entities.Contains(entityID);

            bool validCoordinates = coordinates.x >= 0 && coordinates.x < ColumnCount &&
                                    coordinates.y >= 0 && coordinates.y < RowCount;

            bool result = validCoordinates && (justFloor || justEntity || floorAndEntity);

            ListPool<int>.Free(ref entities);
            return result;
        }

        /// <summary>
        /// The returned bool only says whether coords lies on the grid; occupancy comes back
        /// through buffer as the tile's EntityMask value, or -1 off the grid.
        /// </summary>
        public bool IsTroopPlaceable(Coordinate coords, out int buffer)
        {
            Vector2 position = new Vector2(coords.X, coords.Y);
            List<int> entities = ListPool<int>.Allocate();
            GetEntityMaskAreaIDs(position, 1, entities);

            bool validCoordinates = position.x >= 0 && position.x < ColumnCount &&
                                    position.y >= 0 && position.y < RowCount;

            bool result;

            if (validCoordinates)
            {
                // Coordinate (0,0) maps to flat index 0, which GetEntityMaskAreaIDs skips, so that
                // tile is read from EntityMask directly.
                buffer = entities.Count > 0 ? entities[0] : EntityMask[0];
                result = true;
            }
            else
            {
                buffer = -1;
                result = false;
            }

            ListPool<int>.Free(ref entities);
            return result;
        }
    }
}
