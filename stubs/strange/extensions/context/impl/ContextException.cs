// Stand-in for StrangeIoC's ContextException.
using System;
using strange.extensions.context.api;

namespace strange.extensions.context.impl
{
	public class ContextException : Exception
	{
		public ContextException(string message, ContextExceptionType type) : base(message)
		{
			this.type = type;
		}

		public ContextExceptionType type { get; private set; }
	}
}
