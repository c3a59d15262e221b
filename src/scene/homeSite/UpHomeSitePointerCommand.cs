/*
 * Handles a pointer release on the home site with PointerEventData instead of a touch. After a
 * drag, it drops the selected entity if the press began on it. After a tap, it ends the tile touch
 * and selects or deselects entities, using CameraModel.Camera set by the start command.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.scene;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.map;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.EventSystems;


namespace jalnemex.strategy.scene.homesite
{
    public class UpHomeSitePointerCommand : Command
    {
        [Inject]
        public CameraModel CameraModel { get; set; }

        [Inject]
        public MapService MapService { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public PointerEventData PointerEventData { get; set; }

        [Inject]
        public EndMapTileTouchSignal EndMapTileTouchSignal { get; set; }

        [Inject]
        public SelectEntitySignal SelectEntitySignal { get; set; }

        [Inject]
        public DeselectSelectedEntitySignal DeselectSelectedEntitySignal { get; set; }

		[Inject]
		public ApplySelectedEntityViewRepositionSignal ApplyEntityViewRepositionSignal { get; set; }
		
        public override void Execute()
        {
            Debug.Log("UpHomeSitePointerCommand " + CameraModel.IsDragging.Value + " " + CameraModel.DragFingerID
                      + " ");

            Vector3 _touchWorldDeltaPosition = Vector3.zero;
            // pressPosition is where the press began, not where it was released, so the tap acts
            // on the start point.
            Vector3 _touchWorldPosition = CameraModel.Camera.ScreenToWorldPoint(PointerEventData.pressPosition);

            if (CameraModel.IsDragging.Value)
            {
                // During a drag, only a press that began on the selected entity applies its
                // reposition. A drag elsewhere does nothing here.
                if (!EntityService.IsAnySelected() ||
                    (!EntityService.IsSelected(EntitySetModel.TouchedEntityID)))
                {
                }
                else
                {
                    Debug.Log("Drop the map entity.");
					ApplyEntityViewRepositionSignal.Dispatch();
                }
            }
            else
            {
                EndMapTileTouchSignal.Dispatch(_touchWorldPosition);

                if (!EntityService.IsAnySelected())
                {
                    int _entityID = MapService.GetEntityIDAtWorldPosition(_touchWorldPosition);
                    SelectEntitySignal.Dispatch(_entityID);
                }
                else
                {
                    // Tapping the selected entity again keeps it selected, because no branch
                    // handles that case.
                    if (!EntityService.IsSelected(EntitySetModel.TouchedEntityID))
                    {
                        DeselectSelectedEntitySignal.Dispatch();

                        // With TouchedEntityID at -1 or below, the tap only deselects.
                        if (EntitySetModel.TouchedEntityID > -1)
                        {
                            int _entityID = MapService.GetEntityIDAtWorldPosition(_touchWorldPosition);
                            SelectEntitySignal.Dispatch(_entityID);
                        }
                    }
                }
            }
        }
    }
}
