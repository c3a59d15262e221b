/*
 * Puts one entity's view into the selected state. It records the entity's coordinates as the
 * selected view coordinates, requests the ToSelected view transition and marks the tiles it covers
 * as selected in the map model.
 */
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.services;
using jalnemex.strategy.scene.map;

namespace jalnemex.strategy.entity
{
	public class SelectEntityViewCommand : Command
	{
		[Inject]
		public MapModel MapModel{ get; set; }

		[Inject]
		public EntitySetModel EntitySetModel{ get; set; }

		[Inject]
		public int EntityID{ get; set; }

		[Inject]
		public ExecuteEntityViewStateTransitionSignal ExecuteEntityViewStateTransitionSignal{ get; set; }

		[Inject]
		public EntityService EntityService{ get; set; }

		public override void Execute ()
		{
			// Same guard as SelectEntityCommand: negative IDs and disabled selection do nothing.
			if (EntityID > -1 && EntitySetModel.EntitySelectionEnabled) {
				EntityMutableModel entityModel = EntitySetModel.GetEntityModelByID (EntityID);

				EntityType entityType = EntitySetModel.EntityInstances [EntityID].Type;

				EntityViewImmutableModel entityViewDescription = EntityService.GetEntityViewDescriptionByType (entityType);

				EntitySetModel.SelectedEntityViewCoordinates = entityModel.Coordinates;

				ExecuteEntityViewStateTransitionSignal.Dispatch (EntityID, EntityViewCommandType.ToSelected);

				// The footprint size comes from the view description for the entity's type, so the
				// marked tiles match the entity's size.
				MapModel.FillSelectedEntityTiles (entityModel.Coordinates, entityViewDescription.Size, EntityID);
			}
		}
	}
}
