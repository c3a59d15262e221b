/*
 * Sets TimeIdle back to 0, which restarts the count that CheckIdleCommand compares with
 * MaxIdleTime.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.loading
{
	public class ResetIdlingCommand : Command
	{
		[Inject] public LoadingModel LoadingModel { get; set; }

		public override void Execute()
		{
			LoadingModel.TimeIdle = 0;
		}
	}
}
