/*
 * Maps the world position where a touch ended back to a map tile. When the camera is not dragging
 * and the tile is inside the map, it dispatches MapTileTouchEndedSignal with its column and row.
 */
using jalnemex.strategy.scene.camera;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.map
{
	public class EndMapTileTouchCommand : Command
	{
		[Inject] public CameraModel CameraModel { get; set; }
		[Inject] public MapModel MapModel { get; set; }
		[Inject] public Vector3 WorldPosition { get; set; }

		[Inject] public MapTileTouchEndedSignal MapTileTouchEndedSignal { get; set; }

		public override void Execute()
		{
			if (!CameraModel.IsDragging.Value)
			{
				Vector3 pos = WorldPosition;
				// Uses the same projection and flooring as BeginMapTileTouchCommand, so a touch
				// that begins and ends on one point reports the same tile.
				pos.z = pos.y * MapModel.SinNegativeAlpha;
				pos = MapModel.Matrix.inverse.MultiplyPoint(pos);

				Vector2 result = new Vector2(
					Mathf.Floor(pos.x / MapModel.TileWidthWorld),
					-(Mathf.Floor(pos.y / MapModel.TileHeightWorld) + 1f)
				);

				if (result.x >= 0 && result.x < MapModel.ColumnCount &&
					result.y >= 0 && result.y < MapModel.RowCount)
				{
					MapTileTouchEndedSignal.Dispatch(result);
				}
			}
		}
	}

	public class EndMapTileTouchSignal : Signal<Vector3>
	{ }
}
