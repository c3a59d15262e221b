/*
 * Camera setting keys: current position and size, min and max position per axis, those bounds
 * again at minimum and maximum size, then drag, zoom and touch tuning values.
 */
namespace jalnemex.strategy.scene.camera
{
	public enum JSONKeyType
	{
		CameraPositionX,
		CameraPositionY,
		CameraPositionZ,
		CameraSize,
		CameraSizeDefault,
		CameraPositionMinX,
		CameraPositionMinY,
		CameraPositionMinZ,
		CameraPositionMaxX,
		CameraPositionMaxY,
		CameraPositionMaxZ,
		CameraPositionMinAtSizeMinX,
		CameraPositionMinAtSizeMinY,
		CameraPositionMinAtSizeMinZ,
		CameraPositionMaxAtSizeMinX,
		CameraPositionMaxAtSizeMinY,
		CameraPositionMaxAtSizeMinZ,
		CameraPositionMinAtSizeMaxX,
		CameraPositionMinAtSizeMaxY,
		CameraPositionMinAtSizeMaxZ,
		CameraPositionMaxAtSizeMaxX,
		CameraPositionMaxAtSizeMaxY,
		CameraPositionMaxAtSizeMaxZ,
		CameraDragSpeed,
		CameraZoomDragSpeed,
		CameraTargetDistanceDragThreshold,
		CameraSizeMin,
		CameraSizeMax,
		CameraZoomSpeed,
		TouchEndDeltaPositionMultiplier,
		DragActivationThresholdSquared,
		/// <summary>
		/// Each key's value is its position counted from 0, so CameraPositionWeights is 31, and
		/// inserting a member shifts every value after it.
		/// </summary>
		CameraPositionWeights
	}
}
