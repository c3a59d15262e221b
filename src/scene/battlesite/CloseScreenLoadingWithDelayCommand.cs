/*
 * Hides the scene-loading screen in stages. The command retains itself, waits two frames and then
 * the loading delay. Unless SceneService reports the load cancelled, it then dispatches
 * SiteLoadingFinishedSignal, waits the delay again and hides the SceneLoading UI state.
 */
using jalnemex.strategy.scene.userInterface;
using strange.extensions.command.impl;
using System.Collections;
using UnityEngine;

namespace jalnemex.strategy.scene.battlesite
{
    public class CloseScreenLoadingWithDelayCommand : Command
    {
        [Inject]
        public SceneService SceneService { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public SiteLoadingFinishedSignal SiteLoadingFinishedSignal { get; set; }

        [Inject]
        public ICoroutineRunner CoroutineRunner { get; set; }

        public override void Execute()
        {
            // Retain keeps the command alive after Execute returns, and the Release at the end of
            // the coroutine frees it on both the cancelled and the normal path.
            Retain();
            CoroutineRunner.StartCoroutine(CloseSceneLoading());
        }

        private IEnumerator CloseSceneLoading()
        {
            yield return null;
            yield return null;
            yield return new WaitForSeconds(SceneService.GetLoadingDelay());
            if (!SceneService.CancelLoading)
            {
                SiteLoadingFinishedSignal.Dispatch();
                yield return new WaitForSeconds(SceneService.GetLoadingDelay());
                UIController.Hide(UserInterfaceStateType.SceneLoading);
            }
            Release();
        }
    }
}
