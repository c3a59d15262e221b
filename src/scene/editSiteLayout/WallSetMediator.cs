/*
 * Extends the battle-site wall mediator so that, during layout editing, a wall view is refreshed
 * each time an entity reposition is applied. It listens for the repositioned entity's ID and
 * rebuilds that wall's view from the instance stored in WallSetModel. It logs an error when the ID
 * has no wall entry.
 */
using strange.extensions.mediation.impl;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.battlesite;
using UnityEngine;
using jalnemex.strategy.scene.homesite;

namespace jalnemex.strategy.scene.editSiteLayout
{
	public class WallSetMediator : battlesite.WallSetMediator
	{
		[Inject]
		public EntityRepositionAppliedSignal EntityRepositionAppliedSignal { get; set; }

		public override void OnRegister()
		{
			base.OnRegister ();
			EntityRepositionAppliedSignal.AddListener (HandleEntityViewRepositionedSignal);
		}

		public override void OnRemove()
		{
			EntityRepositionAppliedSignal.RemoveListener (HandleEntityViewRepositionedSignal);
			// Listener removal comes before the base teardown, the reverse of the order in
			// OnRegister.
			base.OnRemove ();
		}

		/// <summary>
		/// The position argument is not used; the view is rebuilt from the model's stored wall
		/// instance.
		/// </summary>
		private void HandleEntityViewRepositionedSignal(int entityID, Vector2 arg2)
		{
			if (WallSetModel.WallViewInstances.ContainsKey(entityID)) {
				View.UpdateWallView (entityID, WallSetModel.WallViewInstances [entityID]);
			} else {
				UnityEngine.Debug.LogError ("DOESNT CONTAIN");
			}
		}


	}

}
