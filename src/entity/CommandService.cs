/*
 * Commands that clear entity selection, each doing nothing while the entity set model's
 * deselection flag is off. DeselectSelectedEntitiesCommand and DeselectSelectedEntityCommand read
 * the current selection from EntityService and dispatch DeselectEntitiesSignal or
 * DeselectEntitySignal with it. DeselectEntitiesCommand and DeselectEntityCommand take injected
 * IDs. They clear the stored selected IDs, send each view to idle through the state-transition
 * signal, dispatch the deselection signals, and finally clear the selected tiles and view
 * coordinates.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using strange.extensions.context.impl;
using UnityEngine;
using LitJson;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.controller;
using jalnemex.strategy.entity.wall;
using jalnemex.strategy.strings;
using jalnemex.strategy.http;
using jalnemex.strategy.services;
using jalnemex.strategy.sound;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.scene.homesite;

namespace jalnemex.strategy.entity
{
	public class DeselectEntitiesCommand : Command
	{
		[Inject]
		public MapModel MapModel{ get; set; }

		[Inject]
		public EntitySetModel EntitySetModel{ get; set; }

		[Inject]
		public EntityService EntityService{ get; set; }

		[Inject]
		public EntityDeselectedSignal EntityDeselectedSignal{ get; set; }

		[Inject]
		public EntitiesDeselectedSignal EntitiesDeselectedSignal{ get; set; }

		[Inject]
		public WallRowDeselectedSignal WallRowDeselectedSignal{ get; set; }

		[Inject]
		public ExecuteEntityViewStateTransitionSignal ExecuteEntityViewStateTransitionSignal{ get; set; }

		/// <summary>
		/// The IDs to deselect; Execute replaces this with a copy before using it.
		/// </summary>
		[Inject]
		public List<int> EntityIDs{ get; set; }

		public override void Execute ()
		{
			if (EntitySetModel.EntityDeselectionEnabled) {
				// Works on a copy so the loops and dispatches below keep their IDs, even if the
				// injected list is the same list the selection state holds and
				// ClearSelectedEntityIDs empties it.
				EntityIDs = new List<int> (EntityIDs);

				EntitySetModel.ClearSelectedEntityIDs ();

				// Every view is sent to idle before the group deselection signal is dispatched.
				for (int i = 0; i < EntityIDs.Count; i++) {
					ExecuteEntityViewStateTransitionSignal.Dispatch (EntityIDs [i], EntityViewCommandType.ToIdle);
				}

				EntitiesDeselectedSignal.Dispatch (EntityIDs);

				// Stays true for an empty list, so an empty deselection still dispatches
				// WallRowDeselectedSignal; one non-wall ID is enough to suppress it.
				bool allEntitiesAreWalls = true;

				for (int i = 0; i < EntityIDs.Count; i++) {
					if (EntityService.GetType (EntityIDs [i]) != EntityType.Wall) {
						allEntitiesAreWalls = false;
					}
				}

				if (allEntitiesAreWalls) {
					WallRowDeselectedSignal.Dispatch ();
				}

				// Selected tiles and view coordinates are cleared last, after every signal has
				// gone out.
				MapModel.ClearSelectedEntityTiles();
				EntitySetModel.ClearSelectedEntityViewsCoordinates ();
			}
		}
	}

	public class DeselectEntityCommand : Command
	{
		[Inject]
		public MapModel MapModel{ get; set; }

		[Inject]
		public EntitySetModel EntitySetModel{ get; set; }

		[Inject]
		public EntityService EntityService{ get; set; }

		[Inject]
		public EntityDeselectedSignal EntityDeselectedSignal{ get; set; }

		[Inject]
		public ExecuteEntityViewStateTransitionSignal ExecuteEntityViewStateTransitionSignal{ get; set; }

		[Inject]
		public int EntityID{ get; set; }

		public override void Execute ()
		{
			Debug.Log ("DeselectEntityCommand" + (EntityService.IsSelected (EntityID) && EntitySetModel.EntityDeselectionEnabled));

			// Acts only when EntityService reports this ID as selected and deselection is enabled;
			// the log line above prints the same condition.
			if (EntityService.IsSelected (EntityID) && EntitySetModel.EntityDeselectionEnabled) {
				// Clears every stored selected ID, not just this one, before the view returns to
				// idle.
				EntitySetModel.ClearSelectedEntityIDs ();

				ExecuteEntityViewStateTransitionSignal.Dispatch (EntityID, EntityViewCommandType.ToIdle);

				EntityDeselectedSignal.Dispatch (EntityID);
				MapModel.ClearSelectedEntityTiles ();
				EntitySetModel.ClearSelectedEntityViewsCoordinates ();
			}
		}
	}

	public class DeselectSelectedEntitiesCommand : Command
	{
		[Inject]
		public EntitySetModel EntitySetModel{ get; set; }

		[Inject]
		public EntityService EntityService{ get; set; }

		[Inject]
		public DeselectEntitiesSignal DeselectEntitiesSignal{ get; set; }

		public override void Execute ()
		{
			// Only a multi-selection is forwarded, as the full list from GetSelectedEntityIDs.
			if (EntityService.IsMultiSelected() && EntitySetModel.EntityDeselectionEnabled) {
				DeselectEntitiesSignal.Dispatch (EntityService.GetSelectedEntityIDs ());
			}
		}
	}

	public class DeselectSelectedEntityCommand : Command
	{
		[Inject]
		public EntitySetModel EntitySetModel{ get; set; }

		[Inject]
		public EntityService EntityService{ get; set; }

		[Inject]
		public DeselectEntitySignal DeselectEntitySignal{ get; set; }

		public override void Execute ()
		{
			Debug.Log ("DeselectSelectedEntityCommand" + (EntityService.IsAnySelected () && EntitySetModel.EntityDeselectionEnabled));

			// Forwards the single ID from GetSelectedEntityID when anything is selected and
			// deselection is enabled.
			if (EntityService.IsAnySelected () && EntitySetModel.EntityDeselectionEnabled) {
				DeselectEntitySignal.Dispatch (EntityService.GetSelectedEntityID ());
			}
		}
	}
}
