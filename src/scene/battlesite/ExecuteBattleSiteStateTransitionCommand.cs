/*
 * Applies the injected command type to BattleSiteStateModel and announces the result. The state is
 * read before and after Execute, and BattleSiteEnteredStateSignal is dispatched with the new state
 * only when the two differ. A command that leaves the state unchanged therefore dispatches
 * nothing.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.battlesite
{
    public class ExecuteBattleSiteStateTransitionCommand : Command
    {
        [Inject]
        public BattleSiteStateModel BattleSiteStateModel { get; set; }

        [Inject]
        public BattleSiteCommandType BattleSiteCommandType { get; set; }

        [Inject]
        public BattleSiteEnteredStateSignal BattleSiteEnteredStateSignal { get; set; }


        public override void Execute()
        {
            BattleSiteStateType oldState = BattleSiteStateModel.State;
            BattleSiteStateModel.Execute(BattleSiteCommandType);
            BattleSiteStateType newState = BattleSiteStateModel.State;

            if (oldState != newState)
                BattleSiteEnteredStateSignal.Dispatch(newState);
        }
    }
}
