/*
 * Prepares the edit-default-layout scene as a single synchronous Strange command. It initializes
 * storage and pathfinding, points the camera model at the scene's camera, loads configs and data,
 * and restarts the building views. It then fires the two start signals, so their listeners see
 * models that are already set up.
 */
using UnityEngine;
using strange.extensions.command.impl;
using jalnemex.strategy.scene.camera;
using strange.extensions.context.api;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.pathfinding.controller;
using jalnemex.strategy.services;
using jalnemex.strategy.scene.site;
using jalnemex.core.persistance;
using jalnemex.strategy.buildings;

namespace jalnemex.strategy.scene.editDefaultLayout {
    public class EditDefaultLayoutStartCommand : Command {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        [Inject]
        public CameraModel CameraModel { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public StorageSetModel StorageSetModel { get; set; }

        [Inject]
        public InitializePathSeekerModelSignal InitializePathSeekerModelSignal { get; set; }

        [Inject]
        public FakeData FakeData { get; set; }

        [Inject]
        public EditDefaultLayoutStartedSignal EditDefaultLayoutStartedSignal { get; set; }

        [Inject]
        public SiteStartedSignal SiteStartedSignal { get; set; }

		[Inject]
		public BuildingViewController BuildingViewController { get; set; }

		[Inject]
		public GameConfigs GameConfig { get; set; }

        public override void Execute() {
            // Storage must be initialized before capacities are cached from the current entity
            // instances.
            StorageSetModel.Initialize();
            StorageSetModel.CacheCombinedCurrencyCapacities(EntitySetModel.EntityInstances);

            InitializePathSeekerModelSignal.Dispatch();

			// GetComponent returns null if the context view lacks EditDefaultLayoutContextView,
			// and reading its camera would then throw.
			EditDefaultLayoutContextView contextView = ContextView.GetComponent<EditDefaultLayoutContextView>();
			CameraModel.Camera = contextView.camera;

			GameConfig.Load();
            FakeData.LoadData();

			// Stopping before starting lets the views be rebuilt from the freshly loaded data
			// rather than added on top of existing ones.
			BuildingViewController.StopBuildingViews();
			BuildingViewController.StartBuildingViews();

			EditDefaultLayoutStartedSignal.Dispatch();
            SiteStartedSignal.Dispatch();
        }
    }
}
