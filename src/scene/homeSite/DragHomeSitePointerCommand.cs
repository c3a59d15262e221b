/*
 * Handles one pointer-drag event. It converts the pointer to world space, marks the camera model
 * as dragging, and measures the offset from the drag start. When that offset is large enough, it
 * asks for the selected entity to be moved. Only an entity that is both selected and the touched
 * entity, and whose type is not an obstacle type, is moved.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.obstacle;
using jalnemex.strategy.scene.camera;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.EventSystems;

namespace jalnemex.strategy.scene.homesite
{
    public class DragHomeSitePointerCommand : Command
    {
        [Inject] public CameraModel Model { get; set; }
        [Inject] public EntitySetModel EntitySetModel{ get; set; }
        [Inject] public EntityService EntityService { get; set; }

        [Inject] public ObstacleSetModel ObstacleSetModel { get; set; }

        [Inject] public PointerEventData EventData { get; set; }
        [Inject] public RepositionSelectedEntityViewSignal RepositionMapEntitySignal { get; set; }

        public override void Execute()
		{
            Vector3 vector3 = Vector3.zero;


            Vector3 currentMousePosition = Model.Camera.ScreenToWorldPoint(EventData.position);

            // The first drag event sets the flag, so the offset check below always runs after this
            // point.
            if (!Model.IsDragging.Value)
            {
                Model.IsDragging.Value = true;
            }

            if (Model.IsDragging.Value)
            {
                vector3 = currentMousePosition - Model.DragBeginPosition;
                vector3.z = 0;
            }

            // The squared-length test ignores offsets shorter than 0.1 world units; for example,
            // an offset of (0.05, 0.05) has a squared length of 0.005 and is dropped.
            if ((vector3 != Vector3.zero) && (vector3.sqrMagnitude > 0.01f))
            {
                EntityMutableModel swt = EntityService.GetSelectedInstance();
                if (swt != null  && swt.ID == EntitySetModel.TouchedEntityID  && !ObstacleSetModel.EntityTypes.Contains(swt.Type))
                {
                    // The target is the pointer's world position, with z taken from the drag start
                    // because the offset's z was zeroed.
                    RepositionMapEntitySignal.Dispatch(Model.DragBeginPosition + vector3);
                }
            }
		}
    }
}
