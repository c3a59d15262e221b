/*
 * Drives the timer dialogs of obstacles being removed. Unity's Update checks a throttle and, at
 * most once per StateUpdateDeltaTime, rebuilds view data from every ObstacleRemoval contract whose
 * entity still exists. It then hands the whole list to ObstacleDialogSetView. The view's map and
 * sorting services are set when StartBuildingViewsSignal fires.
 */
using System.Collections.Generic;
using jalnemex.core.pools;
using jalnemex.core.persistance;
using jalnemex.core.extensions;
using jalnemex.core.repositories;
using strange.extensions.mediation.impl;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using jalnemex.strategy.entity;
using System;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.entity.dialog;
using jalnemex.strategy.entity.obstacle;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
	public class ObstacleDialogSetMediator : Mediator
	{

		[Inject]
		public ObstacleDialogSetView View { get; set; }
		
		[Inject]
		public MapService MapService { get; set; }

		[Inject]
		public SortingOrderService SortingOrderService { get; set; }

		[Inject]
		public EntitySetModel EntitySetModel { get; set; }

		[Inject]
		public IComponentRepository<EntityViewImmutableModel, EntityType> EntityViewImmutableModels { get; set; }

		[Inject]
		public IComponentRepository<ObstacleImmutableModel, EntityType> ObstacleImmutableModels { get; set; }

		[Inject]
		public StartBuildingViewsSignal EntitySetViewInitializedSignal { get; set; }

		/// <summary>
		/// Time.time after which the next refresh runs; it starts at 0, so the first frame with
		/// Time.time above 0 refreshes.
		/// </summary>
		protected float TimeNextUpdate;
		/// <summary>
		/// Seconds between refreshes; as a public field it can be set from the inspector.
		/// </summary>
		public float StateUpdateDeltaTime = 0.1f;

		[Inject]
        public TimeViewExtension TimeViewExtension { get; set; }

		[Inject]
		public ContractService ContractService { get; set; }

		[Inject]
		public ICrudRepository<Contract> Contracts { get; set; }

		[Inject]
		public GameConfigs GameConfigs { get; set; }

		
		public override void OnRegister()
		{
			EntitySetViewInitializedSignal.AddListener(HandleEntitySetViewInitializedSignal);
		}

		public override void OnRemove()
		{
			EntitySetViewInitializedSignal.RemoveListener(HandleEntitySetViewInitializedSignal);
		}

		void HandleEntitySetViewInitializedSignal()
		{
			View.SetServices(MapService, SortingOrderService);
		}

		void Update()
		{
			if(Time.time > TimeNextUpdate)
			{
				// The next deadline is counted from now, not from the old deadline: at Time.time
				// 3.05 the next refresh waits until after 3.15.
				TimeNextUpdate = Time.time + StateUpdateDeltaTime;
				UpdateViewData();
			}
		}

		void UpdateViewData()
		{
			// A fresh list is built on every refresh, so an obstacle whose contract is gone drops
			// out of the data passed to the view.
			List<ObstacleDialogSetView.ViewData> viewDatas = new List<ObstacleDialogSetView.ViewData>();
			foreach (var contract in Contracts.Items())
			{
				if(contract.Type != ContractType.ObstacleRemoval)
					continue;
				
				int entityId = contract.EntityId;
				var entityInstance = EntitySetModel.GetEntityModelByID(entityId);
				if (entityInstance != null)
				{
					EntityType entityType = entityInstance.Type;
					// The dialog type comes from the obstacle's immutable model and the size from
					// its view model, both looked up by entity type.
					var obstacleModel = ObstacleImmutableModels.GetByOwner(entityType);
					DialogType dialogType = obstacleModel.DialogType;
					EntityViewImmutableModel entityModel = EntityViewImmutableModels.GetByOwner(entityType);
					int buildingSize = entityModel.Size;
					EntityMutableModel mutableModel = EntitySetModel.EntityInstances.TryGet(entityId);
					Vector2 coordinates = mutableModel.Coordinates;
					DialogConfigEntry config = GameConfigs.Get<DialogConfigEntry>(dialogType);
					string dialogPath = config.Path;
					ObstacleDialogSetView.ViewData viewData = new ObstacleDialogSetView.ViewData();
					viewData.EntityID = entityId;
					viewData.BuildingSize = buildingSize;
					viewData.Coordinates = coordinates;
					// Time left and total time are both in seconds, and the displayed text is
					// formatted from the time left.
					viewData.TimeLeft = ContractService.TimeLeftSeconds(contract);
					viewData.TotalTime = ContractService.TotalTimeSeconds(contract);
					viewData.TimeText = TimeViewExtension.DisplayTime(TimeSpan.FromSeconds(viewData.TimeLeft), 2, false);
					viewData.DialogType = dialogType;
					viewData.DialogViewPath = dialogPath;
					viewDatas.Add(viewData);
				}
			}
			View.SetViewDatas(viewDatas);
		}
	}
}
