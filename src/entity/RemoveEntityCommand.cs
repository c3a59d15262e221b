/*
 * Removes one entity. It frees its mask area when placeable, deselects it if selected, moves its
 * view to the removed state, drops it from the entity set model and issues an update_homesite
 * request. The deselection and view removal signals go out while the entity is still in the model.
 * Listeners of entityRemovedSignal run after it is gone.
 */
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.services;
using jalnemex.strategy.http;
using jalnemex.strategy.scene.map;
using UnityEngine;

namespace jalnemex.strategy.entity
{
	public class RemoveEntityCommand : Command
	{
		[Inject]
		public EntitySetModel entitySetModel{ get; set; }

		[Inject]
		public EntityService EntityService{ get; set; }

		[Inject]
		public int EntityID{ get; set; }

		[Inject]
		public EntityRemovedSignal entityRemovedSignal{ get; set; }

		[Inject]
		public HttpService HttpService{ get; set; }

		[Inject]
		public MapModel MapModel{ get; set; }

		[Inject]
		public EntitySetModel EntitySetModel{ get; set; }

		[Inject]
		public EntityViewRemovedSignal EntityViewRemovedSignal{ get; set; }

		[Inject]
		public ExecuteEntityViewStateTransitionSignal ExecuteEntityViewStateTransitionSignal{ get; set; }

		[Inject]
		public EntityDeselectedSignal EntityDeselectedSignal{ get; set; }

		public override void Execute ()
		{
			Debug.Log ("RemoveEntityCommand");

			EntityViewImmutableModel entityViewDescription = EntityService.GetEntityViewDescription (EntityID);

			// The ID must exist in EntityInstances; the indexer throws otherwise.
			EntityMutableModel entityModel = EntitySetModel.EntityInstances [EntityID];

			Vector2 entityCoordinates = entityModel.Coordinates;

			// The mask area is filled with -1 only when IsEntityPlaceable holds for the current
			// coordinates.
			if (MapModel.IsEntityPlaceable (EntityID, entityCoordinates, entityViewDescription.Size)) {
				MapModel.FillEntityMaskArea (entityModel, entityViewDescription.Size, -1);
			}

			if (EntityService.IsSelected (EntityID)) {
				EntityDeselectedSignal.Dispatch (EntityID);
				MapModel.ClearSelectedEntityTiles ();
				EntitySetModel.ClearSelectedEntityViewsCoordinates ();
			}

			ExecuteEntityViewStateTransitionSignal.Dispatch (EntityID, EntityViewCommandType.ToRemoved);

			EntityViewRemovedSignal.Dispatch (EntityID);

			// Checked again because the first block notifies and clears tiles but leaves the
			// selected ID stored; the ID is cleared only now, after the view removal signals.
			if (EntityService.IsSelected (EntityID)) {
				entitySetModel.ClearSelectedEntityIDs ();
			}

			entitySetModel.RemoveEntity (EntityID);
			// The flush follows the removal and precedes entityRemovedSignal.
			entitySetModel.FlushBuffer ();

			entityRemovedSignal.Dispatch (EntityID);

			HttpService.Request ("update_homesite");
		}
	}
}
