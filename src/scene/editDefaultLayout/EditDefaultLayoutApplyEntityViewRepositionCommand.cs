/*
 * Commits the selected entity's dragged view position to the map model. If the new spot is
 * placeable, it clears the old mask area, writes the new coordinates, marks the new area and
 * signals the change.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.map;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.editDefaultLayout
{
	public class EditDefaultLayoutApplyEntityViewRepositionCommand : Command
	{
		#region Injections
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
		#endregion

		#region Command Implementation
		public override void Execute()
		{
			if (EntityService.IsAnySelected())
			{
				Debug.Log("ApplyMapEntityRepositionCommand");
				EntityService entityService = EntityService;
				EntityMutableModel entityModel = entityService.GetInstance(entityService.GetSelectedEntityID());
				EntityViewImmutableModel entityViewImmutableModel = EntityService.GetSelectedViewDescription();
				// Check for adjacency tiles and move it
				if (MapModel.IsEntityPlaceable(EntityService.GetSelectedEntityID(), EntityService.GetSelectedEntityViewCoordinates(), EntityService.GetSelectedViewSize()))
				{
					// Old cells are cleared with -1 only when the entity's current spot checks as
					// placeable for its own ID.
					if (MapModel.IsEntityPlaceable(entityModel.ID, entityModel.Coordinates, entityViewImmutableModel.Size))
					{
						MapModel.FillEntityMaskArea(entityModel, entityViewImmutableModel.Size, -1);
					}

					entityModel.Coordinates = EntityService.GetSelectedEntityViewCoordinates();
					// Filled after Coordinates changes, so the new area is marked with the
					// entity's ID.
					MapModel.FillEntityMaskArea(entityModel, entityViewImmutableModel.Size, entityModel.ID);

					EntityRepositionAppliedSignal.Dispatch(entityModel.ID, entityModel.Coordinates);
				}

				// Cleared whether or not the move was applied; a rejected spot leaves Coordinates
				// and the mask unchanged.
				EntitySetModel.EntityIsBeingMoved = false;
			}
		}
		#endregion
	}
}
