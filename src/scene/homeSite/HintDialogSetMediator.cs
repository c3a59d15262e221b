/*
 * Shows and removes arrow-hint dialogs over entities in response to hint signals. The view gets
 * its services as soon as the mediator registers. Each add looks up the entity's view size, its
 * coordinates and the ArrowHint prefab path before placing the hint.
 */
using jalnemex.core.pools;
using jalnemex.core.persistance;
using strange.extensions.mediation.impl;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using jalnemex.strategy.entity;
using System;
using jalnemex.strategy.entity.dialog;
using jalnemex.strategy.entity.obstacle;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
	public class HintDialogSetMediator : Mediator
	{

		[Inject]
		public HintDialogSetView View { get; set; }
		
		[Inject]
		public MapService MapService { get; set; }

		[Inject]
		public SortingOrderService SortingOrderService { get; set; }

		[Inject]
		public EntitySetModel EntitySetModel { get; set; }

		[Inject]
		public EntityAddHintSignal EntityAddHintSignal { get; set; }

		[Inject]
		public EntityRemoveHintSignal EntityRemoveHintSignal { get; set; }

		[Inject]
		public EntityService EntityService { get; set; }

		[Inject]
		public GameConfigs GameConfigs { get; set; }


		public override void OnRegister()
		{
			View.SetServices(MapService, SortingOrderService);
			EntityAddHintSignal.AddListener(HandleAddHint);
			EntityRemoveHintSignal.AddListener(HandleRemoveHint);
		}

		public override void OnRemove()
		{
			EntityAddHintSignal.RemoveListener(HandleAddHint);
			EntityRemoveHintSignal.RemoveListener(HandleRemoveHint);
		}

		void HandleAddHint(int entityId)
		{
			// Any existing hint is removed first, so adding a hint twice for one entity leaves a
			// single fresh hint.
			HandleRemoveHint(entityId);

			// The entity must exist in EntitySetModel, because its model and instance are read
			// without a null or key check.
			EntityMutableModel entityModel = EntitySetModel.GetEntityModelByID(entityId);
			int size = EntityService.GetEntityViewSize(entityModel.Type);
			Vector2 coordinates = EntitySetModel.EntityInstances[entityId].Coordinates;

			View.AddHint(entityId, size, coordinates, GameConfigs.Get<DialogConfigEntry>(DialogType.ArrowHint).Path);
		}

		void HandleRemoveHint(int entityId)
		{
			View.RemoveHint(entityId);
		}
	}
}
