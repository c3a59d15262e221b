/*
 * Whether a binding covers one context or spans contexts; SINGLE_CONTEXT is the default.
 */
namespace strange.extensions.injector.api
{
    public enum InjectionBindingScope
    {
        SINGLE_CONTEXT,
        CROSS_CONTEXT
    }
}
