/*
 * Derives grid tiles for placed entities: most methods look up the entity's model by ID, read its
 * anchor Coordinates and its square Size from the view description, and compute a footprint,
 * entrance, centre, edge ring or range box from them. Single results come back as a Coordinate,
 * with Coordinate.Empty when the model is missing, while the list methods append to a list the
 * caller owns and return false on a missing model. Walkability is read from the PathSeekerModel
 * node map, and placement tests go through MapService. Every injected property must be set before
 * any method is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.projectile;
using jalnemex.strategy.pathfinding;
using jalnemex.strategy.scene.map;
using UnityEngine;

namespace jalnemex.strategy.services
{
    public class BuildingService
    {
        /// <summary>
        /// Supplies the entity models and the live ID-to-model instance map that nearly every
        /// method starts from.
        /// </summary>
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public MapService MapService { get; set; }

        /// <summary>
        /// Its NodeSearchFieldMap is indexed [x, y] by tile to test walkability.
        /// </summary>
        [Inject]
        public PathSeekerModel PathSeekerModel { get; set; }

        /// <summary>
        /// Supplies each entity's view description, whose Size is the side length of its square
        /// footprint in tiles.
        /// </summary>
        [Inject]
        public EntityService EntityService { get; set; }

        /// <summary>
        /// Get the coordinate of the building entrance.
        /// Modify the location to edit a tile to use as a building 'entrance'.
        /// </summary>
        /// <param name="modelID">Model ID</param>
        /// <param name="coordinate">Coordinate of build entrance</param>
        /// <returns>If building entity</returns>
        public bool GetBuildingEntranceCoordinates(int modelID, out Coordinate coordinate)
        {
            // Ensures the out value is Empty on both false returns.
            coordinate = Coordinate.Empty;

            var id = EntitySetModel.GetEntityModelByID(modelID);
            if (id == null)
            {
                return false;
            }

            var entityInstance = EntitySetModel.GetEntityModelByID(id.ID);
            var entityViewDescription = EntityService.GetEntityViewDescription(id.ID);
            if (entityInstance == null || entityViewDescription == null || id == null)
            {
                return false;
            }

            var entityInstanceCoordinates = entityInstance.Coordinates;
            // The entrance sits one tile past the footprint's right edge, on its middle row; for
            // anchor (10,20) and Size 3 the footprint covers x 10..12, so the entrance is (13, 20
            // + 2/2) = (13,21).
            var buildingEntranceX = (int) entityInstanceCoordinates.x + entityViewDescription.Size;
            // For an even Size the integer division picks the lower middle row: Size 4 gives 20 +
            // 3/2 = 21.
            var buildingEntranceY = (int) entityInstanceCoordinates.y + (entityViewDescription.Size - 1) / 2;
            coordinate = new Coordinate(buildingEntranceX, buildingEntranceY);

            return true;
        }

        /// <summary>
        /// Get a random coordinate within a building model.
        /// </summary>
        /// <param name="modelID">Model ID</param>
        /// <returns>Random coordinate within building</returns>
        public Coordinate GetRandomPointWithinBuilding(int modelID)
        {
            var id = EntitySetModel.GetEntityModelByID(modelID);
            if (id == null)
            {
                return Coordinate.Empty;
            }

            var entityInstance = EntitySetModel.GetEntityModelByID(id.ID);
            var entityViewDescription = EntityService.GetEntityViewDescription(id.ID);
            // The footprint spans anchor to anchor + Size - 1 on each axis, both ends inclusive.
            var entityInstanceCoordinates = entityInstance.Coordinates;
            var startX = (int) entityInstanceCoordinates.x;
            var endX = (int) entityInstanceCoordinates.x + entityViewDescription.Size - 1;
            var startY = (int) entityInstanceCoordinates.y;
            var endY = (int) entityInstanceCoordinates.y + entityViewDescription.Size - 1;

            // The loop only limits the number of tries, and its counter is unused; if none of the
            // 10 random tiles is walkable, Empty is returned even if some tile in the footprint is
            // walkable.
            const int attempts = 10;
            for (var x = attempts - 1; x >= 0; x--)
            {
                // Unity's integer Random.Range excludes its upper bound, hence endX + 1 so the
                // last column can be chosen.
                var randomNodeXPos = UnityEngine.Random.Range(startX, endX + 1);
                var randomNodeYPos = UnityEngine.Random.Range(startY, endY + 1);

                if (PathSeekerModel.NodeSearchFieldMap[randomNodeXPos, randomNodeYPos].Walkable)
                {
                    return new Coordinate(randomNodeXPos, randomNodeYPos);
                }
            }

            return Coordinate.Empty;
        }

        /// <summary>
        /// Get coordinates within the model.
        /// </summary>
        /// <param name="modelID">Model ID</param>
        /// <param name="buffer">Coordinate buffer</param>
        /// <returns>Successful</returns>
        public bool GetCoordinatesWithinBuilding(int modelID, IList<Coordinate> buffer)
        {
            var id = EntitySetModel.GetEntityModelByID(modelID);
            if (id == null)
            {
                return false;
            }

            var entityInstance = EntitySetModel.GetEntityModelByID(id.ID);
            var entityViewDescription = EntityService.GetEntityViewDescription(id.ID);
            var coordinates = entityInstance.Coordinates;
            var startX = (int) coordinates.x;
            var endX = (int) coordinates.x + entityViewDescription.Size - 1;
            var startY = (int) coordinates.y;
            var endY = (int) coordinates.y + entityViewDescription.Size - 1;

            // Appends Size × Size tiles column by column without clearing the list; anchor (10,20)
            // with Size 3 adds x 10..12 crossed with y 20..22, nine tiles.
            for (var i = startX; i < endX + 1; i++)
            {
                for (var j = startY; j < endY + 1; j++)
                {
                    buffer.Add(new Coordinate(i, j));
                }
            }

            return true;
        }

        /// <summary>
        /// Get a random building entrance coordinate.
        /// </summary>
        /// <returns>Coordinate of a random building entrance</returns>
        public Coordinate GetRandomBuildingEntranceCoordinate(out GameEntity building)
        {
            // GameEntity.Empty stays in the out value unless an entity with a walkable entrance is
            // found.
            building = GameEntity.Empty;
            var instances = EntitySetModel.EntityInstances;
            // Copies every instance key, not only buildings, into a pooled list so the shuffle
            // randomises the search order without touching the shared instance map.
            var buildings = ListPool<int>.Allocate();
            buildings.AddRange(instances.Keys);
            buildings.Shuffle();

            Node selectedNode = null;
            for (var i = 0; i < buildings.Count; i++)
            {
                var result = buildings[i];
                Coordinate entranceCoordinates;
                if (!GetBuildingEntranceCoordinates(result, out entranceCoordinates))
                {
                    continue;
                }

                // Only the first entity in shuffled order whose entrance tile is walkable is
                // chosen.
                selectedNode = PathSeekerModel.NodeSearchFieldMap[(int) entranceCoordinates.X, (int) entranceCoordinates.Y];
                if (selectedNode.Walkable)
                {
                    building = GameEntity.Building(result);
                    break;
                }
            }

            // The pooled list is returned on every path after the loop, so no early return may be
            // added before this line.
            ListPool<int>.Free(ref buildings);

            // selectedNode can hold the last, non-walkable node when the loop ends without a
            // match, so walkability is tested again here to return Empty in that case.
            return selectedNode != null && selectedNode.Walkable ? new Coordinate(selectedNode.X, selectedNode.Y) : Coordinate.Empty;
        }

        /// <summary>
        /// Get a random perimeter coordinate around a building.
        /// </summary>
        /// <param name="modelID">Model ID</param>
        /// <returns>Random perimeter coordinate of building</returns>
        public Coordinate GetRandomBuildingPerimeterCoordinates(int modelID)
        {
            var id = EntitySetModel.GetEntityModelByID(modelID);
            if (id == null)
            {
                return Coordinate.Empty;
            }

            var entityInstance = EntitySetModel.GetEntityModelByID(id.ID);
            var entityViewDescription = EntityService.GetEntityViewDescription(id.ID);
            var instanceCoordinates = entityInstance.Coordinates;

            // The range grows the footprint by one tile on every side: anchor (10,20) with Size 3
            // gives x 9..13 and y 19..23. X and Y are drawn independently over this whole square,
            // so the footprint's own tiles can also be picked.
            var startX = (int) instanceCoordinates.x - 1;
            var endX = (int) instanceCoordinates.x + entityViewDescription.Size;
            var startY = (int) instanceCoordinates.y - 1;
            var endY = (int) instanceCoordinates.y + entityViewDescription.Size;

            var randomNodeXPos = UnityEngine.Random.Range(startX, endX + 1);
            var randomNodeYPos = UnityEngine.Random.Range(startY, endY + 1);
            return new Coordinate(randomNodeXPos, randomNodeYPos);
        }

        /// <summary>
        /// Get a random building builder coordinate.
        /// </summary>
        /// <param name="modelID">Model ID</param>
        /// <returns>Random builder coordinate near building</returns>
        public Coordinate GetRandomBuilderCoordinate(int modelID)
        {
            // Checked first so that no pooled list is taken for a missing model.
            var entityInstance = EntitySetModel.GetEntityModelByID(modelID);
            if (entityInstance == null)
            {
                return Coordinate.Empty;
            }

            var buffer = ListPool<Coordinate>.Allocate();
            GetBuildingFrontOuterPerimeterCoordinates(modelID, buffer);
            // GetRandom falls back to Empty when the list is empty; the pooled list is freed
            // before returning, so the returned value is a copy of the element.
            var position = buffer.GetRandom(Coordinate.Empty);
            ListPool<Coordinate>.Free(ref buffer);
            return position;
        }

        /// <summary>
        /// Get front outer perimeter coordinates of a building.
        /// </summary>
        /// <param name="modelID">Model ID</param>
        /// <param name="list">Container</param>
        /// <returns>Successful</returns>
        public bool GetBuildingFrontOuterPerimeterCoordinates(int modelID, IList<Coordinate> list)
        {
            var id = EntitySetModel.GetEntityModelByID(modelID);
            if (id == null)
            {
                return false;
            }

            var entityInstance = EntitySetModel.GetEntityModelByID(id.ID);
            var entityViewDescription = EntityService.GetEntityViewDescription(id.ID);
            var instanceCoordinates = entityInstance.Coordinates;

            // endX and endY are one past the footprint, so the tiles added lie just outside its
            // top and right sides. For anchor (10,20) with Size 3: (10..12, 23) then (13, 20..22),
            // six tiles, and the corner (13,23) is not among them.
            var startX = (int) instanceCoordinates.x;
            var endX = (int) instanceCoordinates.x + entityViewDescription.Size;
            var startY = (int) instanceCoordinates.y;
            var endY = (int) instanceCoordinates.y + entityViewDescription.Size;

            for (var x = startX; x < endX; x++)
            {
                list.Add(new Coordinate(x, endY));
            }

            for (var y = startY; y < endY; y++)
            {
                list.Add(new Coordinate(endX, y));
            }

            // Tiles are appended, so the result is true if the list holds anything, including
            // entries the caller added before.
            return !list.IsNullOrEmpty();
        }

        /// <summary>
        /// Get outer perimeter coordinates of a building.
        /// </summary>
        /// <param name="modelID">Model ID</param>
        /// <param name="list">Container</param>
        /// <returns>Successful</returns>
        public bool GetBuildingOuterPerimeterCoordinates(int modelID, IList<Coordinate> list)
        {
            var id = EntitySetModel.GetEntityModelByID(modelID);
            if (id == null)
            {
                return false;
            }

            var entityInstance = EntitySetModel.GetEntityModelByID(id.ID);
            var entityViewDescription = EntityService.GetEntityViewDescription(id.ID);
            var instanceCoordinates = entityInstance.Coordinates;

            // The ring sits one tile outside the footprint: anchor (10,20) with Size 3 gives 9..13
            // on both axes, and the four loops add the top row, right column, bottom row and left
            // column in that order, five tiles each.
            var startX = (int) instanceCoordinates.x - 1;
            var endX = (int) instanceCoordinates.x + entityViewDescription.Size;
            var startY = (int) instanceCoordinates.y - 1;
            var endY = (int) instanceCoordinates.y + entityViewDescription.Size;

            for (var x = startX; x <= endX; x++)
            {
                list.Add(new Coordinate(x, endY));
            }

            for (var y = startY; y <= endY; y++)
            {
                list.Add(new Coordinate(endX, y));
            }

            for (var x = startX; x <= endX; x++)
            {
                list.Add(new Coordinate(x, startY));
            }

            for (var y = startY; y <= endY; y++)
            {
                list.Add(new Coordinate(startX, y));
            }

            return !list.IsNullOrEmpty();
        }

        /// <summary>
        /// Get inner perimeter coordinates of a building.
        /// </summary>
        /// <param name="modelID">Model ID</param>
        /// <param name="list">Container</param>
        /// <returns>Successful</returns>
        public bool GetBuildingInnerPerimeterCoordinates(int modelID, IList<Coordinate> list)
        {
            var id = EntitySetModel.GetEntityModelByID(modelID);
            if (id == null)
            {
                return false;
            }

            var entityInstance = EntitySetModel.GetEntityModelByID(id.ID);
            var entityViewDescription = EntityService.GetEntityViewDescription(id.ID);
            var instanceCoordinates = entityInstance.Coordinates;

            // Same four-edge walk as the outer ring, but over the footprint's own border tiles,
            // 10..12 for anchor (10,20) with Size 3.
            var startX = (int) instanceCoordinates.x;
            var endX = (int) instanceCoordinates.x + entityViewDescription.Size - 1;
            var startY = (int) instanceCoordinates.y;
            var endY = (int) instanceCoordinates.y + entityViewDescription.Size - 1;

            for (var x = startX; x <= endX; x++)
            {
                list.Add(new Coordinate(x, endY));
            }

            for (var y = startY; y <= endY; y++)
            {
                list.Add(new Coordinate(endX, y));
            }

            for (var x = startX; x <= endX; x++)
            {
                list.Add(new Coordinate(x, startY));
            }

            for (var y = startY; y <= endY; y++)
            {
                list.Add(new Coordinate(startX, y));
            }

            return !list.IsNullOrEmpty();
        }

        /// <summary>
        /// Highlight a coordinate in the level.
        /// </summary>
        /// <param name="coordinate">Coordinate to mark</param>
        /// <param name="color">Color of the mark</param>
        public void HighlightCoordinate(Coordinate coordinate, Color color)
        {
            var mapViewCoordinates = MapService.GetPosition(coordinate);
            // Draws a small cross a quarter of a unit wide at the tile's world position;
            // Debug.DrawLine keeps it for 10 seconds and it shows only where debug lines are
            // rendered.
            Debug.DrawLine(mapViewCoordinates - Vector3.up * .125f, mapViewCoordinates + Vector3.up * .125f, color, 10);
            Debug.DrawLine(mapViewCoordinates - Vector3.right * .125f, mapViewCoordinates + Vector3.right * .125f, color, 10);
        }

        /// <summary>
        /// Get the mutable models.
        /// </summary>
        /// <returns>Mutable models</returns>
        public IEnumerable<EntityMutableModel> GetMutableModels()
        {
            // Returns the live value collection of the instance map, so changes to the map show
            // through and it must not be modified while it is being enumerated.
            return EntitySetModel.EntityInstances.Values;
        }

        public IEnumerable<EntityMutableModel> GetMutableModels(EntityType type)
        {
            // Where is lazy, so the filter runs against the map's contents at enumeration time.
            return GetMutableModels().Where(x => x.Type == type);
        }

        /// <summary>
        /// Get the coordinate of the center of a building.
        /// </summary>
        /// <param name="modelID">Model ID</param>
        /// <returns>Center of a building</returns>
        public Coordinate GetBuildingCenterCoordinate(int modelID)
        {
            var id = EntitySetModel.GetEntityModelByID(modelID);
            if (id == null)
            {
                return Coordinate.Empty;
            }

            var entityInstance = EntitySetModel.GetEntityModelByID(id.ID);
            var entityViewDescription = EntityService.GetEntityViewDescription(id.ID);
            var entityInstanceCoordinates = entityInstance.Coordinates;
            var startX = (int) entityInstanceCoordinates.x;
            var endX = (int) entityInstanceCoordinates.x + entityViewDescription.Size;
            var startY = (int) entityInstanceCoordinates.y;
            var endY = (int) entityInstanceCoordinates.y + entityViewDescription.Size;

            // Picks the middle tile, or the lower middle for an even Size: anchor (10,20) with
            // Size 3 gives (11,21), and Size 4 gives 10 + 3/2 = 11 on each axis.
            var x = startX + (endX - startX - 1) / 2;
            var y = startY + (endY - startY - 1) / 2;

            return new Coordinate(x, y);
        }

        /// <summary>
        /// Supplies the trigger range per entity type and level used by the range methods below.
        /// </summary>
        [Inject]
        public ProjectileService ProjectileService { get; set; }

        /// <summary>
        /// Get the boundaries of a building.
        /// </summary>
        /// <param name="modelID">Model ID</param>
        /// <param name="startX">Start X</param>
        /// <param name="endX">End X</param>
        /// <param name="startY">Start Y</param>
        /// <param name="endY">End Y</param>
        /// <returns>Successful</returns>
        public bool GetBuildingRangeBounds(int modelID, ref int startX, ref int endX, ref int startY, ref int endY)
        {
            // The ref bounds are written only when true is returned, so callers must not read them
            // after a false result.
            var id = EntitySetModel.GetEntityModelByID(modelID);
            if (id == null)
            {
                return false;
            }

            // Only entity types listed in EntityService.DefenceTypes have range bounds.
            if (!EntityService.DefenceTypes.Contains(id.Type))
            {
                return false;
            }

            var triggerRange = ProjectileService.GetTriggerRange(id.Type, id.Level);
            if (triggerRange == null)
            {
                return false;
            }

            var viewDescription = EntityService.GetEntityViewDescription(id.ID);
            var itemCoordinates = EntityService.GetViewCenterCoordinates(id.ID);

            // Bounds are taken around the view centre, with RangeMax truncated to int. For centre
            // (15,15), RangeMax 5 and Size 2: startX = 15 - 5 + 2 = 12 and endX = 15 + 5 - 1 = 19,
            // and Y is derived the same way.
            startX = (int) itemCoordinates.x - (int) triggerRange.RangeMax + viewDescription.Size;
            endX = (int) itemCoordinates.x + (int) triggerRange.RangeMax - 1;
            startY = (int) itemCoordinates.y - (int) triggerRange.RangeMax + viewDescription.Size;
            endY = (int) itemCoordinates.y + (int) triggerRange.RangeMax - 1;

            return true;
        }

        /// <summary>
        /// Get the free coordinates within an entities range.
        /// </summary>
        /// <param name="modelID">Model ID</param>
        /// <param name="targetID">Target ID</param>
        /// <param name="targetSize">Target Size</param>
        /// <param name="list">Coordinate Container</param>
        /// <returns>Successful</returns>
        public bool GetFreeCoordinatesWithinRange(int modelID, int targetID, int targetSize, IList<Coordinate> list)
        {
            // Unlike GetBuildingRangeBounds, this does not check DefenceTypes; any type with a
            // trigger range is accepted.
            var id = EntitySetModel.GetEntityModelByID(modelID);
            if (id == null)
            {
                return false;
            }

            var triggerRange = ProjectileService.GetTriggerRange(id.Type, id.Level);

            if (triggerRange == null)
            {
                return false;
            }

            // Floors half the maximum range: RangeMax 5 gives 2.
            var rangeHalf = Mathf.FloorToInt(triggerRange.RangeMax / 2f);

            var viewDescription = EntityService.GetEntityViewDescription(id.ID);
            var itemCoordinates = EntityService.GetViewCenterCoordinates(id.ID);

            // The start uses the full range but the end only half of it. For centre (15,15),
            // RangeMax 5 and Size 2 this gives x and y 12..16, and each tile in that box is
            // tested.
            var startX = (int) itemCoordinates.x - (int) triggerRange.RangeMax + viewDescription.Size;
            var endX = (int) itemCoordinates.x + (rangeHalf - 1);
            var startY = (int) itemCoordinates.y - (int) triggerRange.RangeMax + viewDescription.Size;
            var endY = (int) itemCoordinates.y + (rangeHalf - 1);

            for (var x = startX; x <= endX; x++)
            {
                for (var y = startY; y <= endY; y++)
                {
                    var coordinate = new Coordinate(x, y);
                    // Keeps each tile where an entity targetID of size targetSize could be placed,
                    // according to MapService; matches are appended to the caller's list.
                    if (MapService.IsEntityPlacable(targetID, Coordinate.ToVector2(coordinate), targetSize))
                    {
                        list.Add(coordinate);
                    }
                }
            }

            return !list.IsNullOrEmpty();
        }
    }
}
