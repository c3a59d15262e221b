using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.loading
{
	/// <summary>
	/// Marks the game as unloaded, so the periodic checks (idle, account, player name, rate us)
	/// and the sequences guarded by CheckUnloadCommand stop until the game loads again.
	/// </summary>
	public class UnloadGameCommand : Command
	{
		[Inject] public LoadingModel LoadingModel { get; set; }

		public override void Execute()
		{
			LoadingModel.Unloaded = true;
		}
	}
}
