/*
 * Handles touch movement on the home site once a drag is active or the finger has left its start
 * by more than the threshold. It computes the world offset from the drag start and routes it to
 * one of three targets: the single selected entity's view, all multi-selected views, or the
 * camera. Drag state lives in the shared CameraModel, and the begin and end commands also read and
 * write DragFingerID, DragBeginPosition and IsDragging.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.obstacle;
using jalnemex.strategy.scene.camera;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
    public class MoveHomeSiteTouchCommand : Command
    {
        /// <summary>
        /// Scratch values, set again at the start of each qualifying Execute.
        /// </summary>
        private Vector3 _touchWorldDeltaPosition;
        private Vector3 _touchWorldPosition;

        [Inject]
        public CameraModel CameraModel { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public ObstacleSetModel ObstacleSetModel { get; set; }

        [Inject]
        public Camera Camera { get; set; }

        [Inject]
        public Touch Touch { get; set; }

        [Inject]
        public RepositionCameraSignal RepositionCameraSignal { get; set; }

        [Inject]
        public RepositionSelectedEntityViewSignal RepositionSelectedEntityViewSignal { get; set; }

        [Inject]
        public RepositionSelectedEntityViewsSignal RepositionSelectedEntityViewsSignal { get; set; }

        public override void Execute()
        {
            // Blocked input ignores the movement and leaves drag state as it was.
            if (CameraModel.BlockInput)return;
            
            //If the model is dragging or we are very far away from the begin drag position
            if (CameraModel.IsDragging.Value || (CameraModel.TouchBeginPosition - Touch.position).sqrMagnitude > CameraModel.DragActivationThresholdSquared)
            {
                _touchWorldDeltaPosition = Vector3.zero;
                _touchWorldPosition = Camera.ScreenToWorldPoint(Touch.position);

                //If touching fingerId != currnetFignerIdofCamera
                if (CameraModel.IsDragging.Value)
                {
                    // A different finger moving during a drag ends that drag. The block below then
                    // restarts the drag for this finger.
                    if (CameraModel.DragFingerID != Touch.fingerId)
                    {
                        CameraModel.IsDragging.Value = false;
                    }
                }

                if (!CameraModel.IsDragging.Value)
                {
                    // Only a Moved phase starts a drag. In any other phase IsDragging stays false,
                    // the delta stays zero and nothing is dispatched.
                    if (Touch.phase == TouchPhase.Moved)
                    {
                        if (CameraModel.DragFingerID != Touch.fingerId)
                        {
                            // A new finger gets its own world start point, so its first delta is
                            // zero and nothing jumps. The same finger keeps the start stored by
                            // the begin command.
                            CameraModel.DragBeginPosition = _touchWorldPosition;
                            CameraModel.DragFingerID = Touch.fingerId;
                        }

                        CameraModel.IsDragging.Value = true;
                    }
                }

                if (CameraModel.IsDragging.Value)
                {
                    _touchWorldDeltaPosition = _touchWorldPosition - CameraModel.DragBeginPosition;
                    _touchWorldDeltaPosition.z = 0;
                }

                if (_touchWorldDeltaPosition != Vector3.zero)
                {
                    EntityMutableModel _selectedEntity = EntityService.GetSelectedInstance();
                    
                    if (_selectedEntity != null && _selectedEntity.ID == EntitySetModel.TouchedEntityID && (!EntityService.IsMultiSelected() && !ObstacleSetModel.EntityTypes.Contains(_selectedEntity.Type)
                                                                                   && _selectedEntity.Type != EntityType.Tumbstone))
                    {
                        // A selected entity follows the finger only when it is a single selection,
                        // is not an obstacle or Tumbstone type, and is the entity the touch began
                        // on. DragBeginPosition plus the delta equals the current world touch
                        // point.
                        RepositionSelectedEntityViewSignal.Dispatch(CameraModel.DragBeginPosition + _touchWorldDeltaPosition);
                    }
                    else if (EntityService.IsMultiSelected() && EntityService.IsOneOfMultiSelected(EntitySetModel.TouchedEntityID))
                    {
                        // When the touch began on a member of a multi-selection, all selected
                        // views are moved toward that point.
                        RepositionSelectedEntityViewsSignal.Dispatch(CameraModel.DragBeginPosition + _touchWorldDeltaPosition);
                    }
                    else
                    {
                        // Normalize the camera size.
                        float normalizedCameraSize = (CameraModel.CameraSize - CameraModel.CameraSizeMin) / (CameraModel.CameraSizeMax - CameraModel.CameraSizeMin);
                        // Round to the hundredths place.
                        normalizedCameraSize = Mathf.Round(normalizedCameraSize * 100) / 100;

                        // Example: size 7.3 in a range of 5 to 10 gives 0.46. Pan bounds are
                        // recomputed only when the rounded value changes. They are interpolated
                        // linearly from the bounds at minimum size to those bounds plus the deltas
                        // at maximum size.
                        if (normalizedCameraSize != CameraModel.CameraSizeNormalized)
                        {
                            CameraModel.CameraSizeNormalized = normalizedCameraSize;
                            CameraModel.CameraPositionMin = CameraModel.CameraPositionMinAtSizeMin + CameraModel.CameraPositionMinDelta * normalizedCameraSize;
                            CameraModel.CameraPositionMax = CameraModel.CameraPositionMaxAtSizeMin + CameraModel.CameraPositionMaxDelta * normalizedCameraSize;
                        }
                        
                        // The camera target moves opposite to the finger's world offset, so the
                        // map follows the finger.
                        RepositionCameraSignal.Dispatch(Camera.transform.position - _touchWorldDeltaPosition);
                    }
                }
            }
        }
    }
}
