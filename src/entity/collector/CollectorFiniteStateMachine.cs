using jalnemex.finiteStateMachine;

namespace jalnemex.strategy.entity.collector
{
    //Based on defined State and Command types -> https://en.wikipedia.org/wiki/Finite-state_machine
    public class CollectorFiniteStateMachine : FiniteStateMachine<CollectorStateType, CollectorFiniteStateMachineTransition, CollectorCommandType> { }
}
