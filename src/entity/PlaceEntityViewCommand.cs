/*
 * Chooses map tile coordinates for an entity's view and dispatches them together with a
 * placeability flag. Non-wall entities, and walls with no placement history, are placed by
 * searching a placement mask centered on the camera's tile. The mask is reduced to cells where the
 * whole footprint fits, off-screen cells are zeroed, and the first surviving cell found in
 * expanding rings is taken, with the camera tile as fallback. Walls with history continue from the
 * last recorded coordinate.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.entity.wall;
using UnityEngine;

namespace jalnemex.strategy.entity
{
	public class PlaceEntityViewCommand : Command
	{
		[Inject]
		public CameraModel CameraModel{ get; set; }

		[Inject]
		public MapModel MapModel{ get; set; }

		[Inject]
		public MapService MapService{ get; set; }

		[Inject]
		public EntitySetModel EntitySetModel{ get; set; }

		[Inject]
		public WallSetModel WallSetModel{ get; set; }

		[Inject]
		public int EntityID{ get; set; }

		[Inject]
		public EntityViewRepositionedSignal EntityViewRepositionedSignal{ get; set; }

		[Inject]
		public EntityService EntityService{ get; set; }

		public override void Execute ()
		{
			Debug.Log ("PlaceMapEntityCommand");

			EntityType entityType = EntitySetModel.GetEntityModelByID (EntityID).Type;

			EntityMutableModel entityModel = EntitySetModel.GetEntityModelByID (EntityID);

			EntityViewImmutableModel entityViewDescription = EntityService.GetEntityViewDescriptionByType (entityType);

			// The camera-centered search is used unless the type is a wall type and at least one
			// wall coordinate has been recorded.
			if (!WallSetModel.EntityTypes.Contains (entityType) || WallSetModel.PlacementCoordinateHistory.Count == 0) {

				// Despite its name, this holds map tile coordinates: the camera position converted
				// by MapService.
				Vector2 worldCoordinates = MapService.ConvertWorldToMapTileCoordinates (CameraModel.CameraPosition);

				Vector2 placementStartCoordinates = worldCoordinates;

				// Shifts the mask origin left and up by half the mask size, floored, so the camera
				// tile sits in the middle; with a 9-column mask, x moves back by 4.
				placementStartCoordinates.x -= Mathf.FloorToInt (MapModel.PlacementMaskColumnCount * 0.5f);
				placementStartCoordinates.y -= Mathf.FloorToInt (MapModel.PlacementMaskRowCount * 0.5f);

				int[] placementAreaMult = MapModel.GetPlacementMaskMultiplicationResult (placementStartCoordinates);

				int[] placementAreaConvolved = ConvolvePlacementAreaWithEntityArea (placementAreaMult, entityViewDescription.Size);

				CullToVisibleTiles (placementStartCoordinates, ref placementAreaConvolved);

				Vector2 placementOffset = FindViableCoordinates (placementAreaConvolved, MapModel.PlacementMaskColumnCount);

				// FindViableCoordinates returns (-1,-1) when no cell qualifies; the entity then
				// goes on the camera tile itself, placeable or not.
				if (placementOffset.x >= 0 && placementOffset.y >= 0) {
					entityModel.Coordinates = placementStartCoordinates + placementOffset;
				} else {
					entityModel.Coordinates = worldCoordinates;
				}
			} else {
				int currentCoordinatesIndex = WallSetModel.PlacementCoordinateHistory.Count - 1;

				// Walls extend along Vector2.down (0,-1) unless exactly two coordinates are
				// recorded; e.g. history (3,4),(4,4) gives direction (1,0) and places the next
				// wall at (5,4).
				Vector2 placementDirection = Vector2.down;

				if (WallSetModel.PlacementCoordinateHistory.Count == 2) {
					placementDirection = WallSetModel.PlacementCoordinateHistory [1] - WallSetModel.PlacementCoordinateHistory [0];

					// A diagonal or longer step has magnitude above 1, so only a straight one-tile
					// step keeps its direction.
					if (placementDirection.magnitude > 1) {
						placementDirection = Vector2.down;
					}
				}

				entityModel.Coordinates = WallSetModel.PlacementCoordinateHistory [currentCoordinatesIndex] + placementDirection;
			}

			// The placement is never refused here; IsEntityPlaceable's result only travels with
			// the signal.
			EntityViewRepositionedSignal.Dispatch (EntityID, entityModel.Coordinates, MapModel.IsEntityPlaceable (EntityID, entityModel.Coordinates, entityViewDescription.Size));
		}

		/// <summary>
		/// Marks cell i with 1 when the entitySize by entitySize square whose top-left is cell i
		/// sums to entitySize squared in the mask, and 0 otherwise. For entitySize 2 and 4 columns,
		/// cell 5 (column 1, row 1) sums cells 5, 6, 9 and 10. Cells past the right edge or the
		/// array end are skipped, so a square hanging off the mask sums fewer cells.
		/// </summary>
		private int[] ConvolvePlacementAreaWithEntityArea (int[] placementArea, int entitySize)
		{
			int[] convolved = new int[placementArea.Length];

			int columnCount = MapModel.PlacementMaskColumnCount;

			int iterant = 0;

			int x = 0;

			string row = string.Empty;

			int c = 0;
			int r = 0;

			for (int i = 0; i < placementArea.Length; i++) {

				iterant = 0;

				c = Mathf.FloorToInt (i % columnCount);
				r = Mathf.FloorToInt (i / columnCount);

				for (int j = 0; j < entitySize; j++) {

					for (int k = 0; k < entitySize; k++) {

						if (c + k < columnCount) {

							x = Mathf.FloorToInt ((r + j) * columnCount + (c + k));

							if (x < placementArea.Length) {
								iterant += placementArea [x];
							}
						}
					}
				}

				convolved [i] = iterant == entitySize * entitySize ? 1 : 0;

				// Builds a text grid of the result for the debug log, one mask row per line.
				if (i != 0 && c == 0) {
					row += "\n";
				}

				row += convolved [i] + ", ";
			}

			Debug.Log (row);

			return convolved;
		}

		/// <summary>
		/// Zeroes every mask cell whose tile point, converted to world space through
		/// MapModel.Matrix, lies outside the camera's visible rectangle, so the search never picks
		/// an off-screen tile. Only one point per tile is tested, not the tile's whole area.
		/// </summary>
		private void CullToVisibleTiles (Vector2 startCoordinates, ref int[] placementAreaConvolved)
		{
			// The screen corners (0,0) and (pixelWidth,pixelHeight), mapped to world space, give
			// the visible rectangle's min and max.
			Vector3 worldAreaMin = CameraModel.Camera.ScreenToWorldPoint (Vector3.zero);
			Vector3 worldAreaMax = CameraModel.Camera.ScreenToWorldPoint (new Vector3 (CameraModel.Camera.pixelWidth, CameraModel.Camera.pixelHeight, 0));

			Bounds visibleTileArea = new Bounds ();
			visibleTileArea.min = worldAreaMin;
			visibleTileArea.max = worldAreaMax;

			Vector3 unprojectedCoords = Vector3.zero;

			Vector3 projectedCoords = Vector3.zero;

			int index = 0;

			for (int i = 0; i < MapModel.PlacementMaskRowCount; i++) {

				for (int j = 0; j < MapModel.PlacementMaskColumnCount; j++) {

					unprojectedCoords.x = (startCoordinates.x + j) * MapModel.TileWidthWorld;
					// Row index grows downward, so y is negated before the map matrix is applied.
					unprojectedCoords.y = -(startCoordinates.y + i) * MapModel.TileHeightWorld;

					projectedCoords = MapModel.Matrix.MultiplyPoint (unprojectedCoords);

					// The matrix will always have a 0 z-value so the z value of the offset must be added back before computing intersection
					projectedCoords.z = worldAreaMin.z;

					if (!visibleTileArea.Contains (projectedCoords)) {
						index = Mathf.FloorToInt (i * MapModel.PlacementMaskColumnCount + j);

						if (index < placementAreaConvolved.Length) {
							placementAreaConvolved [index] = 0;
						}
					}
				}
			}
		}

		/// <summary>
		/// Searches square rings of odd size 1, 3, 5 and up around the mask center, and returns the
		/// first cell marked 1 as a (column,row) offset from the mask origin, or (-1,-1) if none.
		/// Size 1 yields only the center cell; size 3 adds the ring one cell out.
		/// </summary>
		private Vector2 FindViableCoordinates (int[] area, int areaColumnCount)
		{
			Vector2 center = Vector3.zero;
			center.x = Mathf.FloorToInt (MapModel.PlacementMaskColumnCount * 0.5f);
			center.y = Mathf.FloorToInt (MapModel.PlacementMaskRowCount * 0.5f);

			Vector2 offsetFromCenter, topLeft, bottomRight;

			int index = 0;
			int found = -1;

			Vector2 placementOffset = Vector2.one * -1;

			List<Vector2> indices = new List<Vector2> ();

			// Stops once a cell is found, or once the ring size exceeds both the column count and
			// the row count.
			for (int gridSize = 1; (gridSize <= MapModel.PlacementMaskColumnCount || gridSize <= MapModel.PlacementMaskRowCount) && found < 0; gridSize += 2) {

				indices.Clear ();

				offsetFromCenter = Vector2.one * Mathf.FloorToInt (gridSize * 0.5f);
				topLeft = center - offsetFromCenter;
				bottomRight = center + offsetFromCenter;

				Vector2 newIndex = Vector2.zero;

				// The top and bottom edges run from topLeft.x to bottomRight.x - 1, and the left
				// and right edges do the same in y; the bottomRight corner is added separately
				// below. Out-of-mask cells and duplicates are skipped.
				for (int i = (int)topLeft.x; i < bottomRight.x; i++) {

					if (i >= 0 && topLeft.y >= 0 && i < MapModel.PlacementMaskColumnCount && topLeft.y < MapModel.PlacementMaskRowCount) {
						newIndex = new Vector2 (i, topLeft.y);

						if (!indices.Contains (newIndex)) {
							indices.Add (newIndex);
						}
					}

					if (i >= 0 && bottomRight.y >= 0 && i < MapModel.PlacementMaskColumnCount && bottomRight.y < MapModel.PlacementMaskRowCount) {
						newIndex = new Vector2 (i, bottomRight.y);

						if (!indices.Contains (newIndex)) {
							indices.Add (newIndex);
						}
					}
				}

				for (int i = (int)topLeft.y; i < bottomRight.y; i++) {

					if (topLeft.x >= 0 && i >= 0 && topLeft.x < MapModel.PlacementMaskColumnCount && i < MapModel.PlacementMaskRowCount) {
						newIndex = new Vector2 (topLeft.x, i);

						if (!indices.Contains (newIndex)) {
							indices.Add (newIndex);
						}
					}

					if (bottomRight.x >= 0 && i >= 0 && bottomRight.x < MapModel.PlacementMaskColumnCount && i < MapModel.PlacementMaskRowCount) {
						newIndex = new Vector2 (bottomRight.x, i);

						if (!indices.Contains (newIndex)) {
							indices.Add (newIndex);
						}
					}
				}

				// Added without the bounds check; for size 1 this is the center, the only
				// candidate.
				indices.Add (bottomRight);

				// Candidates are ordered by the squared length of the (column,row) vector itself,
				// which is distance from the mask's top-left cell, not from the center.
				indices.Sort ((a, b) => {
					return a.sqrMagnitude.CompareTo (b.sqrMagnitude);
				});

				for (int i = 0; i < indices.Count && found < 0; i++) {

					// Converts (column,row) to a flat index using the given column count; indices
					// beyond the array are ignored.
					index = Mathf.FloorToInt (indices [i].y * areaColumnCount + indices [i].x);

					if (index < area.Length && area [index] == 1) {
						found = index;
						placementOffset = indices [i];
					}
				}
			}
			return placementOffset;
		}
	}
}
