using jalnemex.finiteStateMachine;

namespace jalnemex.strategy.entity.storage {
	//we create our own implementation with custom enums
	class StorageFiniteStateMachine : FiniteStateMachine<StorageStateType, StorageFiniteStateMachineTransition, StorageCommandType>
	{
		
	}
	
	
}
