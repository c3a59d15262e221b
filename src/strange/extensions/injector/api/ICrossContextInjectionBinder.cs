/*
 * An injection binder and instance provider that holds a settable second binder,
 * CrossContextBinder.
 */
namespace strange.extensions.injector.api
{
    public interface ICrossContextInjectionBinder:IInjectionBinder, strange.framework.api.IInstanceProvider
    {
        IInjectionBinder CrossContextBinder
        {
            get; set;
        }
    }
}
