using System;
using System.Collections.Generic;

namespace jalnemex.finiteStateMachine
{
	/// <summary>
	/// A deterministic machine: each (state, command) pair leads to at most one state. A command
	/// with no transition from the current state is ignored. StateExited and StateEntered are raised
	/// when a transition changes the state, and StateEntered also by Initialize.
	/// </summary>
	public class FiniteStateMachine<S, T, C> : IFiniteStateMachine<S, T, C> where T : FiniteStateMachineTransition<S, C>, new()
	{
		private readonly Dictionary<T, S> _transitions = new Dictionary<T, S>();

		public event Action<S> StateEntered;
		public event Action<S> StateExited;

		public S State { get; private set; }

		public void Initialize(S state)
		{
			State = state;
			if (StateEntered != null)
			{
				StateEntered(state);
			}
		}

		public void ExecuteTransition(C command)
		{
			S next;
			if (!_transitions.TryGetValue(CreateTransition(State, command), out next))
			{
				return;
			}

			var previous = State;
			if (EqualityComparer<S>.Default.Equals(previous, next))
			{
				return;
			}

			if (StateExited != null)
			{
				StateExited(previous);
			}

			State = next;
			if (StateEntered != null)
			{
				StateEntered(next);
			}
		}

		public void CreateDirectedTransition(S stateA, C commandAB, S stateB)
		{
			_transitions[CreateTransition(stateA, commandAB)] = stateB;
		}

		public void CreateDirectedTransition(S[] statesA, C commandAB, S stateB)
		{
			for (var i = 0; i < statesA.Length; i++)
			{
				CreateDirectedTransition(statesA[i], commandAB, stateB);
			}
		}

		public void CreateUndirectedTransition(S stateA, C commandAB, S stateB, C commandBA)
		{
			CreateDirectedTransition(stateA, commandAB, stateB);
			CreateDirectedTransition(stateB, commandBA, stateA);
		}

		public void CreateSelfTransition(S state, C command)
		{
			CreateDirectedTransition(state, command, state);
		}

		private static T CreateTransition(S state, C command)
		{
			return new T { State = state, Command = command };
		}
	}
}
