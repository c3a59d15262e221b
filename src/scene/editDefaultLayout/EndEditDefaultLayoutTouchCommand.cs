/*
 * Ends a touch during layout editing. If the finger that owns the current drag lifts, the drag
 * ends, and the move is committed when the touched entity is the selected one. Otherwise a short
 * touch made without zooming counts as a tap. A tap reports the tile and updates the entity
 * selection. Touch, camera and world-position state come from the site end-touch command it
 * extends.
 */
using UnityEngine;
using strange.extensions.command.impl;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.homesite;

namespace jalnemex.strategy.scene.editDefaultLayout {
    public class EndEditDefaultLayoutTouchCommand : EndSiteTouchCommand {
        [Inject]
        public MapService MapService { get; set; }
        
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

		[Inject]
		public SelectEntitySignal SelectEntitySignal { get; set; }

		[Inject]
		public DeselectSelectedEntitySignal DeselectMapEntitySignal { get; set; }

        [Inject]
        public ApplySelectedEntityViewRepositionSignal ApplyMapEntityRepositionSignal { get; set; }

        public override void Execute() {
            _touchWorldDeltaPosition = Vector3.zero;
            _touchWorldPosition = Camera.ScreenToWorldPoint(Touch.position);
            if (CameraModel.IsDragging.Value) {
                // Only the finger that owns the drag may end it, and zeroing z keeps just the
                // map-plane offset.
                if (CameraModel.DragFingerID == Touch.fingerId) {
                    CameraModel.IsDragging.Value = false;
                    _touchWorldDeltaPosition = _touchWorldPosition - CameraModel.DragBeginPosition;
                    _touchWorldDeltaPosition.z = 0f;

                    if (EntityService.IsAnySelected() && EntityService.IsSelected(EntitySetModel.TouchedEntityID)) {
                        ApplyMapEntityRepositionSignal.Dispatch();
                    }
                    // A finished drag never falls through to tap handling.
                    return;
                }
            }

			if (!CameraModel.WasZoomingDuringCurrentTouchEvent) {
				// A tap is a touch that moved less than the drag threshold in screen space.
				// Comparing squared lengths avoids a square root.
				if ((CameraModel.TouchBeginPosition-Touch.position).sqrMagnitude < CameraModel.DragActivationThresholdSquared) {
					EndMapTileTouchSignal.Dispatch(_touchWorldPosition);

					if (EntitySetModel.EntitySelectionEnabled) {
						// With nothing selected, the entity under the tap is selected. With
						// another entity selected, it is deselected first, and a new selection is
						// made only if an entity was touched (ID above -1).
						if (!EntityService.IsAnySelected()) {
							int entityID = MapService.GetEntityIDAtWorldPosition(_touchWorldPosition);
							SelectEntitySignal.Dispatch(entityID);
						} else if (!EntityService.IsSelected(EntitySetModel.TouchedEntityID)) {
							DeselectMapEntitySignal.Dispatch();

							if (EntitySetModel.TouchedEntityID > -1) {
								int entityID = MapService.GetEntityIDAtWorldPosition(_touchWorldPosition);
								SelectEntitySignal.Dispatch(entityID);
							}
						}
					}
				}
			}

			// The zoom flag is cleared only when the last finger lifts, so later fingers of a
			// pinch are never taken as taps.
			if (CameraModel.WasZoomingDuringCurrentTouchEvent) {
				if (TouchCount == 1) {
					if (Touch.phase == TouchPhase.Ended) {
						CameraModel.WasZoomingDuringCurrentTouchEvent = false;
					}
				}
			}
        }
    }
}
