/*
 * Only dispatches EndBattleSignal; the command takes no parameters and reads no state.
 */
using jalnemex.strategy.scene.battlesite;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.loading
{
	public class PreReloadGameCommand : Command
	{
		[Inject] public EndBattleSignal EndBattleSignal { get; set; }

		public override void Execute()
		{
			EndBattleSignal.Dispatch();
		}
	}
}
