/*
 * Turns the world position where a touch began into a map tile column and row. If the camera is
 * not being dragged and that tile lies on the map, it dispatches MapTileTouchBegunSignal with the
 * tile.
 */
using jalnemex.strategy.scene.camera;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.map
{
	public class BeginMapTileTouchCommand : Command
	{
		[Inject] public CameraModel CameraModel { get; set; }
		[Inject] public MapModel MapModel { get; set; }
		[Inject] public Vector3 WorldPosition { get; set; }

		[Inject] public MapTileTouchBegunSignal MapTileTouchBegunSignal { get; set; }

		public override void Execute()
		{
			if (!CameraModel.IsDragging.Value)
			{
				Vector3 pos = WorldPosition;
				// Derives depth from height using the map tilt factor, then undoes the map
				// rotation so x and y lie in map space.
				pos.z = pos.y * MapModel.SinNegativeAlpha;
				pos = MapModel.Matrix.inverse.MultiplyPoint(pos);

				// The row is negated because rows run toward negative y. For example, y /
				// TileHeightWorld = -2.3 floors to -3, and -(-3 + 1) gives row 2.
				Vector2 result = new Vector2(
					Mathf.Floor(pos.x / MapModel.TileWidthWorld),
					-(Mathf.Floor(pos.y / MapModel.TileHeightWorld) + 1f)
				);

				if (result.x >= 0 && result.x < MapModel.ColumnCount &&
					result.y >= 0 && result.y < MapModel.RowCount)
				{
					MapTileTouchBegunSignal.Dispatch(result);
				}
			}
		}
	}

	public class BeginMapTileTouchSignal : Signal<Vector3>
	{ }
}
