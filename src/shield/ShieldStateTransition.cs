/*
 * Closes the generic state machine and transition types over the shield state and command enums.
 */
using jalnemex.finiteStateMachine;

namespace jalnemex.strategy.shield {
    public class ShieldFiniteStateMachine : FiniteStateMachine<ShieldStateType, ShieldFiniteStateMachineTransition, ShieldCommandType> {}
    public class ShieldFiniteStateMachineTransition : FiniteStateMachineTransition<ShieldStateType, ShieldCommandType> {}
}
