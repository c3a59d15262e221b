/*
 * Unloads the EditSiteLayout scene when it is loaded. It shows the loading UI, signals that site
 * loading started, waits the service's delay, then starts an async unload. Retain and Release span
 * the coroutine.
 */
using System.Collections;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace jalnemex.strategy.scene.editSiteLayout {
	public class UnloadEditSiteLayoutCommand : Command {
		[Inject]
		public SceneService SceneService { get; set; }

		[Inject]
		public UIControllerNew UIController { get; set; }

		[Inject]
		public SiteLoadingStartedSignal SiteLoadingStartedSignal { get; set; }

		[Inject]
		public ICoroutineRunner CoroutineRunner { get; set; }

		public override void Execute() {
			if (SceneService.SceneLoaded("EditSiteLayout")) {
				Retain();
				CoroutineRunner.StartCoroutine(UnloadScene());
			}
		}

		private IEnumerator UnloadScene() {
			UIController.Show (UserInterfaceStateType.SceneLoading);
			SiteLoadingStartedSignal.Dispatch();

			yield return new WaitForSeconds(SceneService.GetLoadingDelay());

			// A second check after the wait catches an unload that happened meanwhile, and only
			// logs an error in that case.
			if (SceneService.SceneLoaded("EditSiteLayout")) {
				SceneManager.UnloadSceneAsync("EditSiteLayout");
			} else {
				Debug.LogError("SceneNames.EDIT_SITE_LAYOUT already unloaded!");
			}

			Release();
		}
	}
}
