/*
 * Resets the zoom to the model's default size and moves the camera to the map's centre. The new
 * size goes out through the pinched signal. The centre is the middle cell from the column and row
 * counts; for example, a map with 20 columns and 10 rows gives (10, 5). MapService turns that cell
 * into a world position, which is dispatched for repositioning.
 */
using jalnemex.strategy.scene.map;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.camera
{
    public class CameraCenterCommand : Command
    {
        [Inject]
        public MapModel MapModel { get; set; }
        
        [Inject]
        public MapService MapService { get; set; }
        
        [Inject]
        public CameraModel CameraModel { get; set; }

        [Inject]
        public CameraPinchedSignal CameraPinchedSignal { get; set; }

        [Inject]
        public RepositionCameraSignal RepositionCameraSignal { get; set; }

        public override void Execute()
        {
            CameraModel.CameraSize = CameraModel.CameraSizeDefault;
            CameraPinchedSignal.Dispatch(CameraModel.CameraSize);

            float xCell = MapModel.ColumnCount * 0.5f;
            float yCell = MapModel.RowCount * 0.5f;
            Vector3 centerPosition = MapService.GetCenterPosition(new Vector2(xCell, yCell), 1);
            RepositionCameraSignal.Dispatch(centerPosition);
        }
    }
}
