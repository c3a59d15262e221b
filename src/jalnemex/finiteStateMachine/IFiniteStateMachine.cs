/*
 * A machine over states S and commands C that starts in a given state and moves by executing
 * commands along the transitions created on it.
 */
namespace jalnemex.finiteStateMachine {
	public interface IFiniteStateMachineTransition <S,C> {

		S State { set; } 
		C Command { set; }
	}

	internal interface IFiniteStateMachine<S, T, C>
	{ 
		S State { get;}
		void Initialize( S state);
		void ExecuteTransition( C command );
		void CreateDirectedTransition( S stateA, C commandAB, S stateB );
		void CreateDirectedTransition( S[] statesA, C commandAB, S stateB ); 
		/// <summary>
		/// An undirected transition takes two commands: AB for going from A to B and BA for the way
		/// back.
		/// </summary>
		void CreateUndirectedTransition( S stateA, C commandAB, S stateB, C commandBA ); 
		void CreateSelfTransition( S state, C command ); 
	}
}
