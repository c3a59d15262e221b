// Stand-in for StrangeIoC's MediationException.
using System;
using strange.extensions.mediation.api;

namespace strange.extensions.mediation.impl
{
	public class MediationException : Exception
	{
		public MediationException(string message, MediationExceptionType type) : base(message)
		{
			this.type = type;
		}

		public MediationExceptionType type { get; private set; }
	}
}
