/*
 * Dispatches the ToBattle transition signal and does nothing else; whatever handles that signal
 * changes the battle site's state.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.battlesite
{
    /// <summary>
    /// The first deployed troop starts the battle.
    /// </summary>
    public class StartBattleCommand : Command
    {
        [Inject]
        public ExecuteBattleSiteStateTransitionSignal ExecuteBattleSiteStateTransitionSignal { get; set; }

        public override void Execute()
        {
            ExecuteBattleSiteStateTransitionSignal.Dispatch(BattleSiteCommandType.ToBattle);
        }
    }
}
