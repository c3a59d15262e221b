/*
 * Loads the BattleSite scene additively, but only when it is not loaded yet and is in the build
 * list; otherwise it does nothing and is not retained. When it loads, it cleans up atlases,
 * retains itself and runs a coroutine. The coroutine waits for the async load, sets
 * Config.Network.BlockUpdate, switches the UI to the Battle state and waits two more frames before
 * Release.
 */
using strange.extensions.command.impl;
using UnityEngine.SceneManagement;
using UnityEngine;
using System.Collections;
using jalnemex.strategy.config;
using jalnemex.strategy.scene.userInterface;
using System;

namespace jalnemex.strategy.scene.battlesite
{
    public class LoadBattleSiteCommand : Command
    {
        [Inject]
        public SceneService SceneService { get; set; }

        [Inject]
        public Config Config { get; set; }

        [Inject]
        public AtlasHelper AtlasHelper { get; set; }

        [Inject]
        public ICoroutineRunner CoroutineRunner { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        public override void Execute()
        {

            if (!SceneService.SceneLoaded("BattleSite") && SceneService.GetBuildSceneList().Contains("BattleSite"))
            {
                Retain();
                AtlasHelper.CleanUp();
                CoroutineRunner.StartCoroutine(LoadScene());
            }
        }

        private IEnumerator LoadScene()
        {
            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("BattleSite", LoadSceneMode.Additive);

            while (!asyncLoad.isDone)
                yield return null;

            Config.Network.BlockUpdate = true;

            UIController.Switch(UserInterfaceStateType.Battle);

            yield return null;
            yield return null;
            Release();
        }
    }
}
