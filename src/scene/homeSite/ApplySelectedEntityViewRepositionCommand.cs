/*
 * Commits the single selected entity's dragged view position to the map occupancy mask. It does so
 * only when the new spot is placeable. It then announces the move and saves the entity set unless
 * a purchase is in progress. If nothing is selected it returns without touching the move flag.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.map;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
	public class ApplySelectedEntityViewRepositionCommand : strange.extensions.command.impl.Command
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
		public EntityRepositionAppliedSignal EntityRepositionAppliedSignal { get; set; }

		[Inject]
		public SaveEntitySetModelSignal SaveEntitySetModelSignal { get; set; }

		public override void Execute()
		{
			if (!EntityService.IsAnySelected())
			{
				return;
			}
			int selectedEntityID = EntityService.GetSelectedEntityID();
			EntityMutableModel instance = EntityService.GetInstance(selectedEntityID);
			EntityViewImmutableModel selectedViewDescription = EntityService.GetSelectedViewDescription();
			// The target is checked with the view's coordinates and size, not the instance's
			// stored position.
			if (MapModel.IsEntityPlaceable(EntityService.GetSelectedEntityID(), EntityService.GetSelectedEntityViewCoordinates(), EntityService.GetSelectedViewSize()))
			{
				// The old footprint is cleared to -1 only when the current position passes the
				// same check. The fill receives the instance itself, so this runs before
				// Coordinates is overwritten.
				if (MapModel.IsEntityPlaceable(instance.ID, instance.Coordinates, selectedViewDescription.Size))
				{
					MapModel.FillEntityMaskArea(instance, selectedViewDescription.Size, -1);
				}
				instance.Coordinates = EntityService.GetSelectedEntityViewCoordinates();
				MapModel.FillEntityMaskArea(instance, selectedViewDescription.Size, instance.ID);
				EntityRepositionAppliedSignal.Dispatch(instance.ID, instance.Coordinates);
				// While purchasing, the entity is not yet paid for, so saving is skipped.
				if (!PurchaseModel.Purchasing)
				{
					SaveEntitySetModelSignal.Dispatch();
				}
			}
			// The move flag is cleared whether or not placement succeeded.
			EntitySetModel.EntityIsBeingMoved = false;
		}
	}
}
