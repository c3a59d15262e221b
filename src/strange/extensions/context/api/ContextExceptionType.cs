/*
 * Context errors: no context view, or no mediation binder.
 */
namespace strange.extensions.context.api
{
    public enum ContextExceptionType
    {
        NO_CONTEXT_VIEW,
        NO_MEDIATION_BINDER
    }
}
