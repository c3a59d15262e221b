/*
 * Binds the generic state machine to laboratory states, laboratory transitions and laboratory
 * commands, and adds no members.
 */
using jalnemex.finiteStateMachine;
using UnityEngine;

namespace jalnemex.strategy.entity.laboratory
{
	public class LaboratoryFiniteStateMachine : FiniteStateMachine<LaboratoryStateType, LaboratoryFiniteStateMachineTransition, LaboratoryCommandType>    
	{}
}
