/*
 * Commits the positions of all multi-selected entity views to the map mask as one group. The ID,
 * coordinate and size lists are parallel by index. Placement is checked for the whole group at
 * once. All old footprints are cleared before any new one is written. It then dispatches the IDs
 * with their new coordinates and saves unless purchasing.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.map;
using UnityEngine;
using System.Collections.Generic;

namespace jalnemex.strategy.scene.homesite
{
	public class ApplySelectedEntityViewsRepositionCommand : strange.extensions.command.impl.Command
	{
		[Inject]
		public MapModel MapModel { get; set; }

		[Inject]
		public PurchaseModel PurchaseModel { get; set; }

		[Inject]
		public EntitySetModel EntitySetModel { get; set; }

		[Inject]
		public EntityService EntityService { get; set; }

		[Inject]
		public EntitiesRepositionAppliedSignal EntitiesRepositionAppliedSignal { get; set; }

		[Inject]
		public SaveEntitySetModelSignal SaveEntitySetModelSignal { get; set; }

		public override void Execute()
		{
			if (!EntityService.IsMultiSelected())
			{
				return;
			}
			List<int> selectedEntityIDs = EntityService.GetSelectedEntityIDs();
			List<Vector2> selectedEntityViewsCoordinates = EntityService.GetSelectedEntityViewsCoordinates();
			List<int> viewSizes = EntityService.GetViewSizes(selectedEntityIDs);
			// If any entity in the group cannot be placed, none of them moves, but the move flag
			// below is still cleared.
			if (MapModel.AreEntitiesPlaceable(selectedEntityIDs, selectedEntityViewsCoordinates, viewSizes))
			{
				// Two passes are needed. Suppose A moves onto B's old cells and B is cleared after
				// A's fill: B's -1 would overwrite A's new cells.
				for (int i = 0; i < selectedEntityIDs.Count; i++)
				{
					EntityMutableModel instance = EntityService.GetInstance(selectedEntityIDs[i]);
					int size = viewSizes[i];
					if (MapModel.IsEntityPlaceable(instance.ID, instance.Coordinates, size))
					{
						MapModel.FillEntityMaskArea(instance, size, -1);
					}
				}
				for (int i = 0; i < selectedEntityIDs.Count; i++)
				{
					EntityMutableModel instance = EntityService.GetInstance(selectedEntityIDs[i]);
					int size = viewSizes[i];
					instance.Coordinates = selectedEntityViewsCoordinates[i];
					// New areas are written only after every old area has been cleared.
					MapModel.FillEntityMaskArea(instance, size, instance.ID);
				}
				EntitiesRepositionAppliedSignal.Dispatch(selectedEntityIDs, selectedEntityViewsCoordinates);
				if (!PurchaseModel.Purchasing)
				{
					SaveEntitySetModelSignal.Dispatch();
				}
			}
			// Not reached when fewer than two entities are selected.
			EntitySetModel.EntityIsBeingMoved = false;
		}
	}
}
