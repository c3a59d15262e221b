// Stand-in for StrangeIoC's InjectionExceptionType: the kinds of injection failure.
namespace strange.extensions.injector.api
{
	public enum InjectionExceptionType
	{
		NULL_BINDING,
		NOT_INSTANTIABLE,
		NULL_TARGET
	}
}
