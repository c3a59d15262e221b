/*
 * Shows the SceneLoading UI state at once. The command then stays retained for
 * SceneService.GetLoadingDelay() seconds before it calls Release. In a sequential StrangeIoC
 * binding, the next command starts only after this delay.
 */
using strange.extensions.command.impl;
using System.Collections;
using jalnemex.strategy.scene.userInterface;

namespace jalnemex.strategy.scene.battlesite
{
    public class OpenScreenLoadingWithDelayCommand : Command
    {
        [Inject]
        public SceneService SceneService { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public ICoroutineRunner CoroutineRunner { get; set; }

        public override void Execute()
        {
            Retain();
            CoroutineRunner.StartCoroutine(OpenSceneLoading());
        }

        private IEnumerator OpenSceneLoading()
        {
            UIController.Show(UserInterfaceStateType.SceneLoading);
            yield return new UnityEngine.WaitForSeconds(SceneService.GetLoadingDelay());

            Release();
        }
    }
}
