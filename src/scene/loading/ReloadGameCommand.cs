/*
 * Resets shared game state and then reloads the Loading scene. It settles the HTTP state and
 * clears player, storage, tutorial, mission, boost, resource, unit, hint, selection, building view
 * and UI state. It also marks LoadingModel as resetting. Only after all of that does it start a
 * single-mode scene load, which replaces the open scenes.
 */
using jalnemex.strategy.army;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.buildings;
using jalnemex.strategy.entity.boost;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.http;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.config;
using jalnemex.strategy.missions;
using strange.extensions.command.impl;
using UnityEngine.SceneManagement;
using jalnemex.core.pools;
using jalnemex.core.repositories;

namespace jalnemex.strategy.scene.loading
{
	public class ReloadGameCommand : Command
	{
		[Inject] public PlayerProfileModel PlayerProfileModel { get; set; }
		[Inject] public StorageSetModel   StorageSetModel  { get; set; }
        [Inject] public IResourceProvider ResourceProvider { get; set; }
		[Inject] public LoadingModel      LoadingModel      { get; set; }
		[Inject] public IComponentRepository<UnitTypeData,EntityType> UnitTypeDatas { get; set; }
		[Inject] public IComponentRepository<PlayerProductionBoost,int> PlayerProductionBoosts { get; set; }
		[Inject] public Config            Config            { get; set; }
		[Inject] public Tutorial          Tutorial          { get; set; }
		[Inject] public Missions          Missions          { get; set; }
		[Inject] public HttpService       HttpService       { get; set; }
		[Inject] public HttpModel         HttpModel         { get; set; }
		[Inject] public HintService       HintService       { get; set; }
        [Inject] public EntitySetModel    EntitySetModel    { get; set; }
        [Inject] public BuildingViewController BuildingViewController { get; set; }
        [Inject] public UIControllerNew UIControllerNew { get; set; }

		public override void Execute()
		{
			HttpService.HandleBlur();
			// An unloaded state stays unloaded, a connection still in progress drops to Unloaded,
			// and every other state becomes Loaded.
			switch ( HttpModel.State )
			{
				case HttpState.Unloaded:
					break;
				case HttpState.Connecting:
					HttpModel.State = HttpState.Unloaded;
					break;
				default:
					HttpModel.State = HttpState.Loaded;
					break;
			}

			PlayerProfileModel.NameSetCount = 0;
		
			//in order to keep storages injection dependency
			if ( StorageSetModel.Instances != null )
			{
				StorageSetModel.Instances.Clear();
			}

			Tutorial.Unload();
			Missions.Unload();

			Config.General.ProfileUpdated = false;
			LoadingModel.Reseting = true;

			PlayerProductionBoosts.Clear();

			ResourceProvider.ClearAll();

			UnitTypeDatas.Clear();
			// After clearing, the unit data repository is seeded with exactly one entry, a level 1
			// Gunner.
			UnitTypeDatas.Add(new UnitTypeData{EntityType = EntityType.Gunner,Level=1});

			HintService.Clear();
			EntitySetModel.ClearSelectedEntityIDs();
            BuildingViewController.StopBuildingViews();
			UIControllerNew.Clear();
			// This runs last, after every reset above; in Single mode the asynchronously loaded
			// Loading scene replaces all open scenes.
			SceneManager.LoadSceneAsync("Loading", LoadSceneMode.Single);
		}
	}
}
