/*
 * Ends a home-site touch by finishing a drag, treating the touch as a tap, or doing nothing. A
 * drag ended by the finger that started it either commits a clamped camera pan or applies the
 * repositioning of dragged entity views, then clears the touched entity. A touch that moved less
 * than the drag threshold and had no zoom counts as a tap. A tap ends the tile touch and, when
 * selection is enabled, selects, offloads, alerts or deselects depending on the current selection.
 * The zoom flag is cleared when the last finger lifts.
 */
using System.Collections.Generic;
using jalnemex.strategy.army;
using jalnemex.strategy.army.controller;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.entity.obstacle;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.missions;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.alerts;
using jalnemex.strategy.currency;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
    public class EndHomeSiteTouchCommand : EndSiteTouchCommand
    {
        [Inject]
        public MapService MapService { get; set; }

        [Inject]
        public Tutorial Tutorial { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }
        
        [Inject]
        public CollectorService CollectorService { get; set; }

        [Inject]
        public StorageSetModel StorageSetModel { get; set; }

        [Inject]
        public SelectEntitySignal SelectEntitySignal { get; set; }

        [Inject]
        public DeselectSelectedEntitySignal DeselectSelectedEntitySignal { get; set; }
		
		[Inject]
        public DeselectSelectedEntitiesSignal DeselectSelectedEntitiesSignal { get; set; }

        [Inject]
        public OffloadCollectorSignal OffloadCollectorSignal { get; set; }
        
        [Inject]
        public ApplySelectedEntityViewRepositionSignal ApplySelectedEntityViewRepositionSignal { get; set; }
        
        [Inject]
        public ApplySelectedEntityViewsRepositionSignal  ApplySelectedEntityViewsRepositionSignal  { get; set; }

        [Inject]
        public ConstructAlertMessageSignal ConstructAlertMessageSignal { get; set; }
        
        [Inject]
        public RepositionCameraSignal RepositionCameraSignal { get; set; }
        
        [Inject]
        public CameraRepositionEndSignal CameraRepositionEndSignal { get; set; }
        
        [Inject]
        public CollectorController CollectorController { get; set; }
        
        public override void Execute()
        {
            // Blocked input leaves drag state, the zoom flag and the selection untouched.
            if (CameraModel.BlockInput)return;
            
            // The delta stays zero unless this touch ends a drag.
            _touchWorldDeltaPosition = Vector3.zero;
            _touchWorldPosition = Camera.ScreenToWorldPoint(Touch.position);

            //Now the drag is finished so get the position
            //In this case the touch position.
            if (CameraModel.IsDragging.Value && CameraModel.DragFingerID == Touch.fingerId)
            {
                // Only the finger that began the drag ends it. Any other finger lifting falls
                // through to the tap handling below.
                CameraModel.IsDragging.Value = false;

                // World delta from the drag's world start point. Zeroing z keeps the camera's
                // depth out of the move. Example: start (4,2,0) and end (6,3,-10) give (2,1,0).
                _touchWorldDeltaPosition = _touchWorldPosition - CameraModel.DragBeginPosition;
                _touchWorldDeltaPosition.z = 0;
                
                //Home Base View, Nothing Selected
                if (!EntityService.IsAnySelected() || 
                    (!EntityService.IsSelected(EntitySetModel.TouchedEntityID) && !EntityService.IsMultiSelected()))
                {
                    // Reached when nothing is selected, or when the touch began off the selected
                    // entity and there is no multi-selection, so the drag pans the camera.
                    // Example: delta (2,1,0) with multiplier 1.5 gives motion (3,1.5,0), and a
                    // camera at (10,10) moves to (7,8.5) before each axis is clamped to
                    // CameraPositionMin/Max. Subtracting the motion makes the map follow the
                    // finger.
                    Vector3 _motion = _touchWorldDeltaPosition * CameraModel.TouchEndDeltaPositionMultiplier;
                    Vector3 _cameraPosition = Camera.transform.position - _motion;

                    _cameraPosition.x = Mathf.Clamp(_cameraPosition.x, CameraModel.CameraPositionMin.x, CameraModel.CameraPositionMax.x);
                    _cameraPosition.y = Mathf.Clamp(_cameraPosition.y, CameraModel.CameraPositionMin.y, CameraModel.CameraPositionMax.y);
                    // Depth comes from the stored camera position, not from the computed one.
                    _cameraPosition.z = CameraModel.CameraPosition.z;

                    CameraModel.CameraPosition = _cameraPosition;
                    // Listeners receive the final clamped position that ends the pan.
                    CameraRepositionEndSignal.Dispatch(_cameraPosition);
                }
                //If the selected unit for movement is in a squad
                else if (EntityService.IsOneOfMultiSelected(EntitySetModel.TouchedEntityID))
                {
                    // Checked before the single-selection case, so a touched squad member commits
                    // all selected views together.
                    ApplySelectedEntityViewsRepositionSignal.Dispatch();
                }
                //Else if the single selected unit for movement.
                else if(EntityService.IsSelected(EntitySetModel.TouchedEntityID))
                {
                    // Commits the repositioning of the single selected entity's view that was
                    // dragged.
                    ApplySelectedEntityViewRepositionSignal.Dispatch();
                }
                
                // Cleared after every drag end, so later tap checks see -1 until a new touch sets
                // a touched entity.
                EntitySetModel.TouchedEntityID = -1;
            }
            else
            {
                // While the zoom flag is set, no tap handling runs for this touch.
                if (!CameraModel.WasZoomingDuringCurrentTouchEvent)
                {
                    // A touch whose screen-space travel from TouchBeginPosition stays under
                    // DragActivationThresholdSquared is a tap. A longer touch that was not a drag
                    // does nothing here.
                    if ((CameraModel.TouchBeginPosition - Touch.position).magnitude < CameraModel.DragActivationThresholdSquared)
                    {
                        EndMapTileTouchSignal.Dispatch(_touchWorldPosition);

                        // Selection changes happen only while EntitySelectionEnabled is set. The
                        // tile touch end above is sent either way.
                        if (EntitySetModel.EntitySelectionEnabled)
                        {
                            if (!EntityService.IsAnySelected())
                            {
                                // With nothing selected, the entity under the tap is looked up and
                                // CanOffload's result picks the action. A result of 0 or more
                                // offloads the collector, -2 shows a storage-full alert and
                                // selects it, and any other value just selects it. While the
                                // tutorial is active, the entity is always just selected.
                                int _entityID = MapService.GetEntityIDAtWorldPosition(_touchWorldPosition);
                                int canOffload = CollectorController.CanOffload(_entityID);
                                if (!Tutorial.Active)
                                {
                                    if (canOffload >= 0)
                                    {
                                        OffloadCollectorSignal.Dispatch(_entityID);
                                    }
                                    else if (canOffload == -2)
                                    {
                                        // The alert's argument list carries the collector's
                                        // currency type, and the entity is still selected
                                        // afterwards.
                                        CurrencyType storageFull = CollectorService.GetCurrencyType(_entityID);
                                        ConstructAlertMessageSignal.Dispatch(AlertMessageType.StorageFull, new List<object> { storageFull });
                                        SelectEntitySignal.Dispatch(_entityID);
                                    }
                                    else
                                    {
                                        SelectEntitySignal.Dispatch(_entityID);
                                    }
                                }
                                else
                                {
                                    SelectEntitySignal.Dispatch(_entityID);
                                }
                            }
                            else
                            {
                                if (EntityService.IsMultiSelected())
                                {
                                    // With a multi-selection, any tap clears it. If the touch
                                    // began on an entity, the entity under the tap position is
                                    // then selected.
                                    DeselectSelectedEntitiesSignal.Dispatch();
                            
                                    if (EntitySetModel.TouchedEntityID > -1)
                                    {
                                        int _entityID = MapService.GetEntityIDAtWorldPosition(_touchWorldPosition);
                                        SelectEntitySignal.Dispatch(_entityID);
                                    }
                                }
                                else if (!EntityService.IsSelected(EntitySetModel.TouchedEntityID))
                                {
                                    // Tapping somewhere other than the single selected entity
                                    // deselects it first.
                                    DeselectSelectedEntitySignal.Dispatch();

                                    if (EntitySetModel.TouchedEntityID > -1)
                                    {
                                        int _entityID = MapService.GetEntityIDAtWorldPosition(_touchWorldPosition);

                                        // A collector over its collection threshold is offloaded,
                                        // unless all storages for its currency among
                                        // EntityInstances are full. In that case the alert is
                                        // shown and the collector is selected. Below the threshold
                                        // it is just selected.
                                        if (CollectorService.IsAboveCollectionThreshold(_entityID))
                                        {
                                            CurrencyType currencyType = CollectorService.GetCurrencyType(_entityID);
                                            if (!StorageSetModel.IsAllCurrencyStorageFull(currencyType, EntitySetModel.EntityInstances))
                                            {
                                                OffloadCollectorSignal.Dispatch(_entityID);
                                            }
                                            else
                                            {
                                                ConstructAlertMessageSignal.Dispatch(AlertMessageType.StorageFull, new List<object> { currencyType });
                                                SelectEntitySignal.Dispatch(_entityID);
                                            }
                                        }
                                        else
                                        {
                                            SelectEntitySignal.Dispatch(_entityID);
                                        }
                                    }
                                }
                                else
                                {
                                    // Tapping the selected entity itself deselects it, so a second
                                    // tap toggles the selection off.
                                    DeselectSelectedEntitySignal.Dispatch();
                                }
                            }
                        }
                    }
                }

                // The zoom flag lasts until the last remaining finger's touch ends, which keeps
                // taps blocked until then.
                if (CameraModel.WasZoomingDuringCurrentTouchEvent && TouchCount == 1)
                {
                    if (Touch.phase == TouchPhase.Ended)
                        CameraModel.WasZoomingDuringCurrentTouchEvent = false;
                }
            }
        }
    }
}
