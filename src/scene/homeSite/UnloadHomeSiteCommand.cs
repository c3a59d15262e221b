/*
 * Leaves the home site. It closes popups, unloads each home-base unit and stops the building
 * views. If the HomeSite scene is loaded, it then shows the loading UI, signals that site loading
 * started, waits the service's loading delay and unloads the scene asynchronously.
 */
using System.Collections;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.army.controller;
using jalnemex.strategy.buildings;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.entity.obstacle;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.entity.trainingCenter;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace jalnemex.strategy.scene.homesite
{
    public class UnloadHomeSiteCommand : Command
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }
        
        [Inject]
        public SceneService SceneService { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public SiteLoadingStartedSignal SiteLoadingStartedSignal { get; set; }

        [Inject]
        public UnitUnloadSignal UnitUnloadSignal { get; set; }

        [Inject]
        public ICrudRepository<UnitRuntimeData> UnitMutableModels { get; set; }
        
        [Inject]
        public BuildingViewController BuildingViewController { get; set; }

        [Inject]
        public CloseAllPopupsSignal CloseAllPopupsSignal { get; set; }

        public override void Execute()
        {
            CloseAllPopupsSignal.Dispatch();

            // Unload all HomeBase Armies
            foreach (UnitRuntimeData _unitMutableModel in UnitMutableModels.Items())
            {
                // Null entries in the repository are skipped.
                if (_unitMutableModel != null)
                {
                    UnitUnloadSignal.Dispatch(_unitMutableModel.ID);
                }
            }

            //Disable building views.
            BuildingViewController.StopBuildingViews();

            if (SceneService.SceneLoaded("HomeSite"))
            {
                // Retain keeps the command alive while the coroutine runs, and Release at its end
                // lets the command finish. If the scene is not loaded, the command ends at once
                // without showing the loading screen.
                Retain();
                // The coroutine runs on the first MonoBehaviour found on the context view.
                contextView.GetComponent<MonoBehaviour>().StartCoroutine(UnloadScene());
            }
        }

        private IEnumerator UnloadScene()
        {
            UIController.Show(UserInterfaceStateType.SceneLoading);

            SiteLoadingStartedSignal.Dispatch();

            yield return new WaitForSeconds(SceneService.GetLoadingDelay());

            // Checked again after the delay, because the scene may have been unloaded during the
            // wait.
            if (SceneService.SceneLoaded("HomeSite"))
            {
                SceneManager.UnloadSceneAsync("HomeSite");
            }
            else
            {
                Debug.LogError("SceneNames.HOME_SITE already unloaded!");
            }

            Release();
        }
    }
}
