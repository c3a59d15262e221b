/*
 * Fails when the game is unloaded, which in a sequenced strange binding stops the commands queued
 * after this one.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.loading
{
	public class CheckUnloadCommand : Command
	{
		[Inject] public LoadingModel LoadingModel { get; set; }

		public override void Execute()
		{
			if ( LoadingModel.Unloaded )
			{
				Fail();
			}
		}
	}
}
