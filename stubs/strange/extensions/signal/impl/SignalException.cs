// Stand-in for StrangeIoC's SignalException.
using System;
using strange.extensions.signal.api;

namespace strange.extensions.signal.impl
{
	public class SignalException : Exception
	{
		public SignalException(string message, SignalExceptionType type) : base(message)
		{
			this.type = type;
		}

		public SignalExceptionType type { get; private set; }
	}
}
