/*
 * Moves the selected entity's view while it is dragged. A world position is turned into map tile
 * coordinates and shifted by the tile offset recorded where the entity was touched. The result is
 * stored as the selected view coordinates, and the highlighted footprint and placeability signal
 * are refreshed. The first time during a drag that the coordinates change, EntityIsBeingMoved is
 * set and EntityViewMovedSignal fires; later calls skip that until the flag is cleared.
 */
using strange.extensions.command.impl;

using UnityEngine;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.sound;


namespace jalnemex.strategy.entity
{
    public class RepositionSelectedEntityViewCommand : Command
    {
        #region Injects
        [Inject]
        public MapModel MapModel { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public EntityViewMovedSignal EntityViewMovedSignal { get; set; }

        [Inject]
        public Vector3 WorldPosition { get; set; }

        [Inject]
        public EntityViewRepositionedSignal EntityViewRepositionedSignal { get; set; }

        [Inject]
        public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }
        #endregion Injects

        /// <summary>
        /// Acts only when the touched entity is still the selected one, so a drag that began on
        /// another entity does not move the selection.
        /// </summary>
        public override void Execute()
        {
            // Ignore if selected entity has changed
            if (EntityService.IsAnySelected() && EntityService.IsSelected(EntitySetModel.TouchedEntityID))
            {
                // Position
                var point = WorldPosition;
                // z is derived from y before the inverse of MapModel.Matrix is applied, so the
                // map-space point depends on SinNegativeAlpha as well as the world position.
                point.z = point.y * MapModel.SinNegativeAlpha;
                point = MapModel.Matrix.inverse.MultiplyPoint(point);

                // Floors x by the tile width and flips y with an extra step. With unit tiles, a
                // point at (3.4, 2.2) gives (3, -3) and one at (0.5, -0.5) gives (0, 0).
                var entityCoordinates = new Vector2(
                    Mathf.Floor(point.x / MapModel.TileWidthWorld),
                    -(Mathf.Floor(point.y / MapModel.TileHeightWorld) + 1)
                );

                // Entity size
                var entityViewDescription = EntityService.GetSelectedViewDescription();


                // Entity selected tile reset
                MapModel.ClearSelectedEntityTiles();

                // === Entity ===

                // Entity moved signal
                if (!EntitySetModel.EntityIsBeingMoved && EntitySetModel.SelectedEntityViewCoordinates != entityCoordinates - MapModel.TouchedEntityTileOffset)
                {
                    EntitySetModel.EntityIsBeingMoved = true;
                    EntityViewMovedSignal.Dispatch();
                }

                // Subtracting TouchedEntityTileOffset keeps the entity's anchor at the same
                // distance from the touched tile instead of snapping the anchor onto it.
                EntitySetModel.SelectedEntityViewCoordinates = entityCoordinates - MapModel.TouchedEntityTileOffset;

                // Entity selected tile set
                MapModel.FillSelectedEntityTiles(EntityService.GetSelectedEntityViewCoordinates(), entityViewDescription.Size, EntityService.GetSelectedEntityID());

                // Tile color update
                EntityViewRepositionedSignal.Dispatch(
                    EntityService.GetSelectedEntityID(),
                    EntityService.GetSelectedEntityViewCoordinates(),
                    MapModel.IsEntityPlaceable(EntityService.GetSelectedEntityID(), EntityService.GetSelectedEntityViewCoordinates(), EntityService.GetSelectedViewSize())
                );

                // The sound plays on every accepted call, even when the tile did not change.
                PlaySoundTypeSignal.Dispatch(UISoundType.EntityReposition);
            }
        }
    }
}
