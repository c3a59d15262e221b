/*
 * Runs on each pointer drag in the default-layout editor. It converts the pointer to world space
 * and, when the touched entity is the selected one and the pointer has moved far enough,
 * dispatches that entity's new view position.
 */
using jalnemex.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.homesite;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.EventSystems;

namespace jalnemex.strategy.scene.editDefaultLayout
{
	public class DragEditDefaultLayoutPointerCommand : Command
	{
		#region Injections

		[Inject]
		public CameraModel Model { get; set; }

		[Inject]
		public EntitySetModel EntitySetModel { get; set; }

		[Inject]
		public EntityService EntityService { get; set; }

		[Inject]
		public PointerEventData EventData { get; set; }

		[Inject]
		public RepositionSelectedEntityViewSignal RepositionMapEntitySignal { get; set; }


		#endregion
		#region Command Implementation
		public override void Execute()
		{
			Vector3 distance = Vector3.zero;
			Vector3 currentWorldPosition = Model.Camera.ScreenToWorldPoint (EventData.position);

			if (!Model.IsDragging.Value)
			{
				Model.IsDragging.Value = true;
			}

			if (Model.IsDragging.Value)
			{
				// Offset from where the drag began, kept on the map plane by zeroing z.
				distance = currentWorldPosition - Model.DragBeginPosition;
				distance.z = 0;
			}

			if (distance != Vector3.zero)
			{
				// 0.01 is a squared distance, so the pointer must move more than 0.1 world units
				// before anything is repositioned.
				if (distance.sqrMagnitude > 0.01f)
				{
					EntityMutableModel entityModel = EntityService.GetSelectedInstance();

					if (entityModel != null && entityModel.ID == EntitySetModel.TouchedEntityID) //Dragging a building
					{
						RepositionMapEntitySignal.Dispatch(Model.DragBeginPosition + distance);
					}
				}
			}
		}
		#endregion
	}
}
