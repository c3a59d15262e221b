/*
 * The same machine shape with arrays of states on each side, so a transition moves from one set of
 * states to another set.
 */
namespace jalnemex.finiteStateMachine {
	public interface INondeterministicFiniteStateMachineTransition <S,C> {

		S[] States { get; set; } 
		C Command { set; }
		bool Contains( INondeterministicFiniteStateMachineTransition<S, C> obj ); 
    }

	internal interface INondeterministicFiniteStateMachine<S, T, C>
	{ 
		void Initialize(S[] state);
		void ExecuteTransition( C command );
		void CreateDirectedTransition( S[] stateA, C commandAB, S[] stateB );
		void CreateUndirectedTransition( S[] stateA, C commandAB, S[] stateB, C commandBA ); 
		void CreateSelfTransition( S[] state, C command ); 
	}
}
