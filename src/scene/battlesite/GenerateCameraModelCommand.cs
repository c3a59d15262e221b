/*
 * Frames the battle camera on the entities whose type is in BattleModel.DamageBuildings. Execute
 * resets the camera to its maximum size and unites the world bounds of those buildings, plus a
 * margin block next to the top-left one. It then sizes the camera from how those bounds compare
 * with its visible area. The clamped size is reached through a DOTween sequence that dispatches
 * CameraPinchedSignal on each step, and RepositionCameraSignal moves the camera to the bounds
 * center.
 */
using jalnemex.strategy.config;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.map;
using strange.extensions.command.impl;
using UnityEngine;
using DG.Tweening;

namespace jalnemex.strategy.scene.battlesite
{
    public class GenerateCameraModelCommand : Command
    {
        [Inject]
        public MapService MapService { get; set; }


        [Inject]
        public Config Config { get; set; }


        [Inject]
        public BattleModel BattleModel { get; set; }


        [Inject]
        public EntitySetModel EntitySetModel { get; set; }


        [Inject]
        public EntityService EntityService { get; set; }


        [Inject]
        public CameraModel CameraModel { get; set; }


        [Inject]
        public CameraPinchedSignal CameraPinchedSignal { get; set; }


        [Inject]
        public RepositionCameraSignal RepositionCameraSignal { get; set; }

        /// <summary>
        /// On each Execute, the sequence held here is killed before a new one is built, so a zoom
        /// tween from an earlier call on this instance does not keep running.
        /// </summary>
        DG.Tweening.Sequence _sequence;
        /// <summary>
        /// Side length, in map cells, of the margin block added next to the top-left building.
        /// </summary>
        private int topMarginSize = 3;
        private Vector2 pUp;
        private Vector2 pLeft;
        private Vector2 pRight;
        private Vector2 pDown;

        private Vector3 topRight;
        private Vector3 bottomLeft;

        private Bounds cameraBounds;

        public override void Execute()
        {
            // Starts from the maximum size, which is also the start value of the zoom tween below.
            ResetCameraToMax();

            var baseCoordinates = new Vector2();
            var baseCenteredCoordinates = new Vector2();
            var baseSize = 0;
            Bounds buildingBounds;
            Bounds combinedBounds = new Bounds();
            bool hasBounds = false;
            //add the min/max each time
            Vector2 mostTopLeftBuilding = Vector2.one * float.MaxValue;
            foreach (var pair in EntitySetModel.EntityInstances)
            {
                // Only use the building that damages the players
                if (BattleModel.DamageBuildings.Contains(pair.Value.Type))
                {
                    baseCoordinates = EntityService.GetViewCoordinates(pair.Key);
                    baseCenteredCoordinates = EntityService.GetViewCenterCoordinates(pair.Key);
                    baseSize = EntityService.GetViewSize(pair.Key);

                    // The building is replaced only by one that is at or above it on both axes.
                    // From (5,5), a building at (3,8) is not taken, but one at (3,4) is.
                    if (mostTopLeftBuilding.x >= baseCoordinates.x && mostTopLeftBuilding.y >= baseCoordinates.y)
                        mostTopLeftBuilding = baseCoordinates;

                    buildingBounds = GetBounds(baseCoordinates, baseCenteredCoordinates, baseSize);


                    // The first building seeds the bounds, so the origin is not included; each
                    // later Encapsulate grows the bounds around every building.
                    if (!hasBounds)
                    {
                        combinedBounds = buildingBounds;
                        hasBounds = true;
                    }
                    combinedBounds.Encapsulate(buildingBounds);
                }
            }

            //tweak the top left building size to add a margin
            if (mostTopLeftBuilding != Vector2.one * float.MaxValue)
            {
                buildingBounds = GetBounds(mostTopLeftBuilding - Vector2.one * topMarginSize, mostTopLeftBuilding - Vector2.one * topMarginSize * 0.5f, topMarginSize);

                combinedBounds.Encapsulate(buildingBounds);

            }

            cameraBounds = GetCameraBounds(combinedBounds.center);
            CameraModel.CameraSize = GetCameraSize(combinedBounds, cameraBounds, CameraModel.CameraSize);
            // The normalized value needs CameraSizeMax to be greater than CameraSizeMin. With min
            // 5, max 15 and size 9, it is 0.4.
            CameraModel.CameraSize = Mathf.Clamp(CameraModel.CameraSize, CameraModel.CameraSizeMin, CameraModel.CameraSizeMax);
            CameraModel.CameraSizeNormalized = (CameraModel.CameraSize - CameraModel.CameraSizeMin) / (CameraModel.CameraSizeMax - CameraModel.CameraSizeMin);

            if (_sequence != null)
                _sequence.Kill();

            _sequence = DOTween.Sequence();


            // After waiting LoadingAnimationTime, the tween runs from CameraSizeMax to the target
            // size over BaseZoomInSpeed seconds.
            _sequence.AppendInterval(Config.General.LoadingAnimationTime);
            _sequence.Append
            (
                DOVirtual.Float(CameraModel.CameraSizeMax, CameraModel.CameraSize, Config.General.BaseZoomInSpeed, onVirtualUpdate)
            );

            // Moves the camera to the bounds center, one world unit lower, and keeps its current z
            // so that only x and y change.
            Vector3 translate = combinedBounds.center;
            translate.y--;
            translate.z = CameraModel.CameraPosition.z;
            RepositionCameraSignal.Dispatch(translate);
        }

        void onVirtualUpdate(float value)
        {
            CameraPinchedSignal.Dispatch(value);
        }


        /// <summary>
        /// Fits the target along its tighter axis, then adds 2. If the target is relatively wider
        /// than the view, the width ratio scales cameraSize; otherwise the height ratio does. For a
        /// 20 by 10 view, a 30 by 10 target and size 15, the ratios are 2 and 3, giving 30/20*15+2
        /// = 24.5. A zero-size target makes its ratio NaN, the comparison fails, and the result is
        /// 2.
        /// </summary>
        private float GetCameraSize(Bounds targetBounds, Bounds cameraBounds, float cameraSize)
        {

            var cameraBoundsRatio = cameraBounds.size.x / cameraBounds.size.y;
            var targetBoundsRatio = targetBounds.size.x / targetBounds.size.y;

            var cameraSizeTobe = (cameraBoundsRatio < targetBoundsRatio ? targetBounds.size.x / cameraBounds.size.x : targetBounds.size.y / cameraBounds.size.y) * cameraSize + 2;
            return cameraSizeTobe;
        }

        /// <summary>
        /// Takes only the size from the camera, as the world-space width and height between the
        /// viewport corners at the near clip plane. The center is the given point, and the depth is
        /// 0.
        /// </summary>
        private Bounds GetCameraBounds(Vector3 center)
        {
            Vector3 topRight = CameraModel.Camera.ViewportToWorldPoint(new Vector3(1, 1, CameraModel.Camera.nearClipPlane));
            Vector3 bottomLeft = CameraModel.Camera.ViewportToWorldPoint(new Vector3(0, 0, CameraModel.Camera.nearClipPlane));

            var bounds = new Bounds(center, new Vector3(Mathf.Abs(topRight.x - bottomLeft.x), Mathf.Abs(topRight.y - bottomLeft.y), 0));
            return bounds;
        }

        /// <summary>
        /// Width is the x distance between the mapped cells (x, y+size) and (x+size, y). Height is
        /// the y distance between (x, y) and (x+size, y+size). The corner results are kept in the
        /// shared p-fields.
        /// </summary>
        private Bounds GetBounds(Vector2 coordinates, Vector2 centerCoordinates, int size)
        {
            pUp = MapService.GetPosition(coordinates);
            pLeft = MapService.GetPosition(coordinates + Vector2.up * size);
            pRight = MapService.GetPosition(coordinates + Vector2.right * size);
            pDown = MapService.GetPosition(coordinates + Vector2.up * size + Vector2.right * size);

            var bounds = new Bounds(
                            MapService.GetPosition(centerCoordinates),
                            new Vector3(Mathf.Abs(pRight.x - pLeft.x), Mathf.Abs(pUp.y - pDown.y), 0));

            return bounds;
        }

        private void ResetCameraToMax()
        {
            CameraModel.CameraSize = CameraModel.CameraSizeMax;
            CameraModel.CameraSizeNormalized = (CameraModel.CameraSize - CameraModel.CameraSizeMin) / (CameraModel.CameraSizeMax - CameraModel.CameraSizeMin);
            CameraPinchedSignal.Dispatch(CameraModel.CameraSize);
        }

        private void DrawBounds(Bounds bounds, Color color)
        {
            Debug.DrawLine(bounds.min, bounds.max, color, 1000);
            Debug.DrawLine(new Vector3(bounds.min.x, bounds.max.y, 0), new Vector3(bounds.max.x, bounds.min.y, 0), color, 1000);
            Debug.DrawLine(new Vector3(bounds.min.x, bounds.min.y, 0), new Vector3(bounds.min.x, bounds.max.y, 0), color, 1000);
            Debug.DrawLine(new Vector3(bounds.max.x, bounds.min.y, 0), new Vector3(bounds.max.x, bounds.max.y, 0), color, 1000);
            Debug.DrawLine(new Vector3(bounds.min.x, bounds.max.y, 0), new Vector3(bounds.max.x, bounds.max.y, 0), color, 1000);
            Debug.DrawLine(new Vector3(bounds.min.x, bounds.min.y, 0), new Vector3(bounds.max.x, bounds.min.y, 0), color, 1000);
        }
    }
}
