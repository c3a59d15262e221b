/*
 * Converts a pointer press on the home site to world space, stores it as the camera drag start and
 * starts tile and entity touch handling.
 */
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.map;
using UnityEngine;
using UnityEngine.EventSystems;

namespace jalnemex.strategy.scene.homesite
{
	public class DownHomeSitePointerCommand : strange.extensions.command.impl.Command
	{
		[Inject]
		public CameraModel CameraModel { get; set; }

		[Inject]
		public PointerEventData PointerEventData { get; set; }

		[Inject]
		public BeginMapTileTouchSignal BeginMapTileTouchSignal { get; set; }

		[Inject]
		public BeginMapEntityTouchSignal BeginMapEntityTouchSignal { get; set; }

		public override void Execute()
		{
			Debug.Log("DownHomeSitePointerCommand");
			// Uses the press position, not the current pointer position, so the start point is
			// fixed.
			Vector3 vector = CameraModel.Camera.ScreenToWorldPoint(PointerEventData.pressPosition);
			CameraModel.DragBeginPosition = vector;
			// The tile touch is dispatched before the entity touch.
			BeginMapTileTouchSignal.Dispatch(vector);
			BeginMapEntityTouchSignal.Dispatch(vector);
		}
	}
}
