/*
 * Fixes the generic state machine to the purchase model's state, transition and command types.
 */
using jalnemex.finiteStateMachine;

namespace jalnemex.strategy.purchases
{
    class PurchaseModelFiniteStateMachine : FiniteStateMachine<PurchaseModelStateType, PurchaseModelFiniteStateMachineTransition, PurchaseModelCommandType>
    {
    }
}
