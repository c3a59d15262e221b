/*
 * Binds the generic state machine transition to laboratory state and command types, and adds
 * nothing of its own.
 */
using jalnemex.finiteStateMachine;
using UnityEngine;

namespace jalnemex.strategy.entity.laboratory
{
	public class LaboratoryFiniteStateMachineTransition : FiniteStateMachineTransition<LaboratoryStateType, LaboratoryCommandType> 
	{}
}
