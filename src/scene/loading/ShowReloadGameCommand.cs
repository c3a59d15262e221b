/*
 * Dispatches UnloadGameSignal first, so its listeners have run before the Reload screen is shown.
 */
using jalnemex.strategy.scene.userInterface;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.loading
{
	public class ShowReloadGameCommand : Command
	{
		[Inject] public UIControllerNew UIController { get; set; }
		[Inject] public UnloadGameSignal UnloadGameSignal { get; set; }

		public override void Execute()
		{
            UnloadGameSignal.Dispatch();
            UIController.Show(UserInterfaceStateType.Reload);
		}
	}
}
