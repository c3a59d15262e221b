using System.Collections.Generic;

namespace jalnemex.finiteStateMachine
{
	/// <summary>
	/// The (state, command) pair that a transition starts from; two transitions with the same pair
	/// are equal, so it serves as the machine's lookup key.
	/// </summary>
	public class FiniteStateMachineTransition<S, C> : IFiniteStateMachineTransition<S, C>
	{
		private S _state;
		private C _command;

		public S State
		{
			set { _state = value; }
		}

		public C Command
		{
			set { _command = value; }
		}

		public override bool Equals(object obj)
		{
			var other = obj as FiniteStateMachineTransition<S, C>;
			return other != null
				&& EqualityComparer<S>.Default.Equals(_state, other._state)
				&& EqualityComparer<C>.Default.Equals(_command, other._command);
		}

		public override int GetHashCode()
		{
			return (17 * 23 + EqualityComparer<S>.Default.GetHashCode(_state)) * 23 + EqualityComparer<C>.Default.GetHashCode(_command);
		}
	}
}
