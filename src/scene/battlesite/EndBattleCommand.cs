/*
 * Turns an end-of-battle request into a state transition by dispatching
 * ExecuteBattleSiteStateTransitionSignal with BattleSiteCommandType.ToBattleEnd.
 */
using strange.extensions.command.impl;
using jalnemex.strategy.scene.userInterface;

namespace jalnemex.strategy.scene.battlesite
{
    public class EndBattleCommand : Command
    {
        [Inject]
        public ExecuteBattleSiteStateTransitionSignal ExecuteBattleSiteStateTransitionSignal { get; set; }

        public override void Execute()
        {
            ExecuteBattleSiteStateTransitionSignal.Dispatch(BattleSiteCommandType.ToBattleEnd);
        }
    }
}
