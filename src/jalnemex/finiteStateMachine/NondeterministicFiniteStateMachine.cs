using System;
using System.Collections.Generic;

namespace jalnemex.finiteStateMachine
{
	/// <summary>
	/// A machine that is in a set of states at once; a transition leads from one set to another.
	/// A command with no transition from the current set is ignored. A transition raises
	/// StateExited for each state it leaves and StateEntered for each state it adds; Initialize
	/// raises StateEntered for each starting state.
	/// </summary>
	public class NondeterministicFiniteStateMachine<S, T, C> : INondeterministicFiniteStateMachine<S, T, C> where T : NondeterministicFiniteStateMachineTransition<S, C>, new()
	{
		private readonly List<KeyValuePair<T, S[]>> _transitions = new List<KeyValuePair<T, S[]>>();
		private readonly List<S> _states = new List<S>();

		public event Action<S> StateEntered;
		public event Action<S> StateExited;

		/// <summary>
		/// The states the machine is in now.
		/// </summary>
		public List<S> States
		{
			get { return _states; }
		}

		public void Initialize(S[] state)
		{
			_states.Clear();
			_states.AddRange(state);
			for (var i = 0; i < state.Length; i++)
			{
				if (StateEntered != null)
				{
					StateEntered(state[i]);
				}
			}
		}

		public void ExecuteTransition(C command)
		{
			var index = IndexOf(CreateTransition(_states.ToArray(), command));
			if (index < 0)
			{
				return;
			}

			var next = _transitions[index].Value;
			var previous = _states.ToArray();

			_states.Clear();
			_states.AddRange(next);

			for (var i = 0; i < previous.Length; i++)
			{
				if (Array.IndexOf(next, previous[i]) < 0 && StateExited != null)
				{
					StateExited(previous[i]);
				}
			}

			for (var i = 0; i < next.Length; i++)
			{
				if (Array.IndexOf(previous, next[i]) < 0 && StateEntered != null)
				{
					StateEntered(next[i]);
				}
			}
		}

		/// <summary>
		/// Replaces an earlier transition from the same set of states with the same command.
		/// </summary>
		public void CreateDirectedTransition(S[] stateA, C commandAB, S[] stateB)
		{
			var transition = CreateTransition(stateA, commandAB);
			var index = IndexOf(transition);
			var entry = new KeyValuePair<T, S[]>(transition, stateB);
			if (index < 0)
			{
				_transitions.Add(entry);
			} else
			{
				_transitions[index] = entry;
			}
		}

		public void CreateUndirectedTransition(S[] stateA, C commandAB, S[] stateB, C commandBA)
		{
			CreateDirectedTransition(stateA, commandAB, stateB);
			CreateDirectedTransition(stateB, commandBA, stateA);
		}

		public void CreateSelfTransition(S[] state, C command)
		{
			CreateDirectedTransition(state, command, state);
		}

		private int IndexOf(T transition)
		{
			for (var i = 0; i < _transitions.Count; i++)
			{
				if (_transitions[i].Key.Contains(transition))
				{
					return i;
				}
			}

			return -1;
		}

		private static T CreateTransition(S[] states, C command)
		{
			return new T { States = states, Command = command };
		}
	}
}
