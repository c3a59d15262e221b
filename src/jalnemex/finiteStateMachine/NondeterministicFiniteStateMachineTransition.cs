using System.Collections.Generic;

namespace jalnemex.finiteStateMachine
{
	/// <summary>
	/// A set of states and a command that a transition starts from.
	/// </summary>
	public class NondeterministicFiniteStateMachineTransition<S, C> : INondeterministicFiniteStateMachineTransition<S, C>
	{
		private C _command;

		public S[] States { get; set; }

		public C Command
		{
			set { _command = value; }
		}

		/// <summary>
		/// True when obj has the same command and the same set of states, in any order.
		/// </summary>
		public bool Contains(INondeterministicFiniteStateMachineTransition<S, C> obj)
		{
			var other = obj as NondeterministicFiniteStateMachineTransition<S, C>;
			if (other == null || !EqualityComparer<C>.Default.Equals(_command, other._command))
			{
				return false;
			}

			var states = new HashSet<S>(States);
			return states.SetEquals(other.States);
		}
	}
}
