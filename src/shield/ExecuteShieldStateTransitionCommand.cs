/*
 * Runs a shield state transition on the model. Only when the state type actually changed does it
 * dispatch an exit signal with the old state, followed by an enter signal with the new one. The
 * new state is read from ShieldInstance again after the transition.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.shield
{
    public class ExecuteShieldStateTransitionCommand : Command
    {
        [Inject] public ShieldSetModel ShieldSetModel { get; set; }
        [Inject] public ShieldCommandType ShieldCommandType { get; set; }
        [Inject] public ShieldEnteredStateSignal ShieldEnteredStateSignal { get; set; }
        [Inject] public ShieldExitedStateSignal ShieldExitedStateSignal { get; set; }


        public override void Execute()
        {
            // Captured before the transition so the old state is still available for the
            // comparison and for the exit signal.
            var previousShieldStateType = ShieldSetModel.ShieldInstance.ShieldStateType;

            ShieldSetModel.ExecuteShieldStateTransition(ShieldCommandType);

            var newShieldStateType = ShieldSetModel.ShieldInstance.ShieldStateType;

            if (previousShieldStateType != newShieldStateType)
            {
                // Exit is dispatched before enter, so listeners see the old state leave first.
                ShieldExitedStateSignal.Dispatch(previousShieldStateType);
                ShieldEnteredStateSignal.Dispatch(newShieldStateType);
            }
        }
    }
}
