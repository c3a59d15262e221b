/*
 * Binds the generic state machine transition to collector states and collector commands.
 */
using jalnemex.finiteStateMachine;

namespace jalnemex.strategy.entity.collector
{
    public class CollectorFiniteStateMachineTransition : FiniteStateMachineTransition<CollectorStateType, CollectorCommandType> { }
}
