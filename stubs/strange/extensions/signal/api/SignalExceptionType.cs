// Stand-in for StrangeIoC's SignalExceptionType: the kinds of signal failure.
namespace strange.extensions.signal.api
{
	public enum SignalExceptionType
	{
		COMMAND_VALUE_CONFLICT
	}
}
