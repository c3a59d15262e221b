/*
 * Binds the generic finite state machine and its transition type to offence states and offence
 * commands, adding no members.
 */
using jalnemex.finiteStateMachine;
using UnityEngine;

namespace jalnemex.strategy.entity.offence
{
    public class OffenceFiniteStateMachine : FiniteStateMachine<
         OffenceStateType,
         OffenceFiniteStateMachineTransition,
         OffenceCommandType>
    {
    }

    public class OffenceFiniteStateMachineTransition : FiniteStateMachineTransition<OffenceStateType, OffenceCommandType>
    {
    }
}
