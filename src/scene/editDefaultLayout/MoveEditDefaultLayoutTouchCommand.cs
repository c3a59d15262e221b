/*
 * Turns a moving touch into a drag once it passes the threshold, or continues a drag already
 * running. If the drag began on the selected entity, that entity moves; otherwise the camera pans.
 * Drag state is shared through CameraModel, so this command and the end-touch command see the same
 * finger ID, anchor point and dragging flag.
 */
using UnityEngine;
using entity.controller;
using jalnemex.strategy.entity;
using strange.extensions.command.impl;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.scene.userInterface;

namespace jalnemex.strategy.scene.editDefaultLayout {
    public class MoveEditDefaultLayoutTouchCommand : Command {
        Vector3 _touchWorldPosition;
        Vector3 _touchWorldDeltaPosition;

        [Inject]
        public CameraModel CameraModel { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public Camera Camera { get; set; }

        [Inject]
        public Touch Touch { get; set; }

        [Inject]
		public RepositionCameraSignal RepositionCameraSignal { get; set; }

		[Inject]
        public RepositionSelectedEntityViewSignal RepositionMapEntitySignal { get; set; }

        public override void Execute() {
            // A touch still within the tap threshold does nothing unless a drag is already
            // running.
            if (CameraModel.IsDragging.Value || (CameraModel.TouchBeginPosition - Touch.position).sqrMagnitude > CameraModel.DragActivationThresholdSquared) {
                _touchWorldDeltaPosition = Vector3.zero;
                _touchWorldPosition = Camera.ScreenToWorldPoint(Touch.position);

                if (CameraModel.IsDragging.Value) {
                    // A different finger cancels the current drag, and the block below can start a
                    // new one for it.
                    if (CameraModel.DragFingerID != Touch.fingerId) {
                        CameraModel.IsDragging.Value = false;
                    }
                }

                if (!CameraModel.IsDragging.Value) {
                    if (Touch.phase == TouchPhase.Moved) {
                        // The anchor is reset only when the finger changes, so a drag resumed by
                        // the same finger keeps its original start point.
                        if (CameraModel.DragFingerID != Touch.fingerId) {
                            CameraModel.DragBeginPosition = _touchWorldPosition;
                            CameraModel.DragFingerID = Touch.fingerId;
                        }

						CameraModel.IsDragging.Value = true;
                    }
                }

                if (CameraModel.IsDragging.Value) {
                    _touchWorldDeltaPosition = _touchWorldPosition - CameraModel.DragBeginPosition;
                    _touchWorldDeltaPosition.z = 0f;
                }

                // A zero delta switches dragging back off. On a new finger's first Moved frame,
                // for example, the anchor equals the current point, so the delta is zero. On the
                // next frame, same finger, the delta becomes non-zero.
                if (_touchWorldDeltaPosition != Vector3.zero) {
                    EntityMutableModel instance = EntityService.GetSelectedInstance();
                    if (instance != null && instance.ID == EntitySetModel.TouchedEntityID) {
                        // Anchor plus delta gives the touch's x and y with the anchor's z.
                        RepositionMapEntitySignal.Dispatch(CameraModel.DragBeginPosition + _touchWorldDeltaPosition);
                    } else {
                        // The camera moves opposite to the finger, so the map appears to follow
                        // it.
                        RepositionCameraSignal.Dispatch(Camera.transform.position - _touchWorldDeltaPosition);
                    }
                } else {
                    CameraModel.IsDragging.Value = false;
                }
            }
        }
    }
}
