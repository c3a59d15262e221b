// Stand-in for StrangeIoC's InjectionException: raised when a binding is missing or a type can't be built.
using System;
using strange.extensions.injector.api;

namespace strange.extensions.injector
{
	public class InjectionException : Exception
	{
		public InjectionException(string message, InjectionExceptionType type) : base(message)
		{
			this.type = type;
		}

		public InjectionExceptionType type { get; private set; }
	}
}
