/*
 * Decides which entity a touch at a world position lands on and records it with the tile offset
 * used while dragging. Tiles of currently selected entities are checked first. Next, a selected
 * entity from the 1x1 type set wins when the touch is on one of its eight neighbouring tiles.
 * Otherwise the map lookup by world position decides. TouchedEntityID ends as -1 when nothing is
 * hit.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.map;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
	public class BeginMapEntityTouchCommand : strange.extensions.command.impl.Command
	{
		[Inject]
		public MapModel mapModel { get; set; }

		[Inject]
		public MapService MapService { get; set; }

		[Inject]
		public EntitySetModel EntitySetModel { get; set; }

		[Inject]
		public EntityService EntityService { get; set; }

		[Inject]
		public Vector3 WorldPosition { get; set; }

		public override void Execute()
		{
			Vector2 tileCoordinates = MapService.ConvertWorldToMapTileCoordinates(WorldPosition);
			int touchedEntityID = -1;
			// Selected entity tiles take priority, so a selected view dragged over another entity
			// still wins the touch.
			int selectedTileIndex = mapModel.SelectedEntityTileCoordinates.IndexOf(tileCoordinates);
			if (selectedTileIndex > -1)
			{
				touchedEntityID = mapModel.SelectedEntityTileIDs[selectedTileIndex];
			}
			if (touchedEntityID == -1)
			{
				EntityMutableModel selectedInstance = EntityService.GetSelectedInstance();
				// Gives small entities a wider touch area by accepting the surrounding ring of
				// tiles.
				if (selectedInstance != null && MapModel.EntityTypes1x1.Contains((int)selectedInstance.Type))
				{
					Vector2 selectedViewCoordinates = EntityService.GetSelectedViewCoordinates(selectedInstance.ID);
					if (ShouldSelectSameEntity(selectedViewCoordinates, tileCoordinates))
					{
						touchedEntityID = selectedInstance.ID;
					}
				}
			}
			if (touchedEntityID == -1)
			{
				touchedEntityID = MapService.GetEntityIDAtWorldPosition(WorldPosition);
			}
			EntitySetModel.TouchedEntityID = touchedEntityID;
			if (touchedEntityID > -1)
			{
				if (!EntityService.IsMultiSelected())
				{
					// The offset is taken from the dragged view position when the entity is
					// selected, else from its map view position; dragging later keeps this grab
					// point. Example: touching tile (7,4) on an entity at (5,3) stores (2,1).
					mapModel.TouchedEntityTileOffset = tileCoordinates - (EntityService.IsSelected(touchedEntityID) ? EntityService.GetSelectedEntityViewCoordinates() : EntityService.GetViewCoordinates(touchedEntityID));
				}
				else
				{
					// With several entities selected, the offset is measured from the value
					// returned by GetSelectedEntityViewCoordinates.
					mapModel.TouchedEntityTileOffset = tileCoordinates - EntityService.GetSelectedEntityViewCoordinates();
				}
			}
		}

		/// <summary>
		/// Returns true only when the second argument is one of the eight tiles around the first.
		/// For example, with (5,5) the tile (6,4) gives true, while (5,5) itself or (7,5) give
		/// false.
		/// </summary>
		private bool ShouldSelectSameEntity(Vector2 coordinates, Vector2 selectedCoordinates)
		{
			Vector2 vector = new Vector2(coordinates.x, coordinates.y - 1f);
			if (selectedCoordinates == vector)
			{
				return true;
			}
			vector = new Vector2(coordinates.x, coordinates.y + 1f);
			if (selectedCoordinates == vector)
			{
				return true;
			}
			vector = new Vector2(coordinates.x - 1f, coordinates.y);
			if (selectedCoordinates == vector)
			{
				return true;
			}
			vector = new Vector2(coordinates.x + 1f, coordinates.y);
			if (selectedCoordinates == vector)
			{
				return true;
			}
			vector = new Vector2(coordinates.x + 1f, coordinates.y + 1f);
			if (selectedCoordinates == vector)
			{
				return true;
			}
			vector = new Vector2(coordinates.x - 1f, coordinates.y - 1f);
			if (selectedCoordinates == vector)
			{
				return true;
			}
			vector = new Vector2(coordinates.x + 1f, coordinates.y - 1f);
			if (selectedCoordinates == vector)
			{
				return true;
			}
			vector = new Vector2(coordinates.x - 1f, coordinates.y + 1f);
			if (selectedCoordinates == vector)
			{
				return true;
			}
			return false;
		}
	}
}
