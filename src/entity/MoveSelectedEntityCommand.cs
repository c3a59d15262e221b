/*
 * Places the selected entity's view at the given tile coordinates and recenters the camera on it.
 * The old footprint highlight is cleared, the coordinates are stored in EntitySetModel and the
 * footprint is filled at the new place. A repositioned signal then carries the ID, the coordinates
 * and whether the spot is placeable. Finally the camera returns to its default zoom and moves to
 * the entity's center. Unlike the drag commands, it neither sets EntityIsBeingMoved nor plays a
 * sound.
 */
using strange.extensions.command.impl;
using UnityEngine;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.scene.camera;


namespace jalnemex.strategy.entity
{
    public class MoveSelectedEntityCommand : Command
    {
        #region Injects
        [Inject]
        public Vector2 Coordinates { get; set; }

        [Inject]
        public MapModel MapModel { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public EntityViewRepositionedSignal EntityViewRepositionedSignal { get; set; }

        [Inject]
        public CameraModel CameraModel { get; set; }

        [Inject]
        public MapService MapService { get; set; }

        [Inject]
        public RepositionCameraSignal RepositionCameraSignal { get; set; }

        [Inject]
        public CameraPinchedSignal CameraPinchedSignal { get; set; }
        #endregion Injects

        /// <summary>
        /// Requires a selected entity whose type has a view description, because that description's
        /// Size is read directly below.
        /// </summary>
        public override void Execute()
        {
            // Entity size
            var entityViewDescription = EntityService.GetSelectedViewDescription();

            // Entity selected tile reset
            MapModel.ClearSelectedEntityTiles();

            // === Entity ===
            EntitySetModel.SelectedEntityViewCoordinates = Coordinates;

            // Entity selected tile set
            MapModel.FillSelectedEntityTiles(EntityService.GetSelectedEntityViewCoordinates(), entityViewDescription.Size, EntityService.GetSelectedEntityID());

            // Tile color update
            EntityViewRepositionedSignal.Dispatch(
                EntityService.GetSelectedEntityID(),
                EntityService.GetSelectedEntityViewCoordinates(),
                MapModel.IsEntityPlaceable(EntityService.GetSelectedEntityID(), EntityService.GetSelectedEntityViewCoordinates(), EntityService.GetSelectedViewSize())
            );

            // Camera move
            Vector3 centerPosition = MapService.GetCenterPosition(Coordinates, entityViewDescription.Size);
            // The default size is set before CameraPinchedSignal so listeners receive it, and the
            // reposition follows the zoom change.
            CameraModel.CameraSize = CameraModel.CameraSizeDefault;
            CameraPinchedSignal.Dispatch(CameraModel.CameraSize);
            RepositionCameraSignal.Dispatch(centerPosition);
        }
    }
}
