/*
 * Transition type for the purchase model state machine, fixing its state and command types.
 */
using jalnemex.finiteStateMachine;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases
{
    public class PurchaseModelFiniteStateMachineTransition : FiniteStateMachineTransition<PurchaseModelStateType, PurchaseModelCommandType>
    {
    }
}
