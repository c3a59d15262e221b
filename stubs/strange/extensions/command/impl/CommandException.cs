// Stand-in for StrangeIoC's CommandException.
using System;
using strange.extensions.command.api;

namespace strange.extensions.command.impl
{
	public class CommandException : Exception
	{
		public CommandException(string message, CommandExceptionType type) : base(message)
		{
			this.type = type;
		}

		public CommandExceptionType type { get; private set; }
	}
}
