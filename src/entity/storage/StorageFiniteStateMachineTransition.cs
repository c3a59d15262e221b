/*
 * Transition type for the storage state machine, fixing the generic base to storage states and
 * storage commands.
 */
using jalnemex.finiteStateMachine;

namespace jalnemex.strategy.entity.storage {
	public class StorageFiniteStateMachineTransition : FiniteStateMachineTransition<StorageStateType, StorageCommandType> {
	
	}
}
