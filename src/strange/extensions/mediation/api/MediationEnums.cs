/*
 * Lifecycle events a view can report for mediation, plus the error kinds for mediation binding.
 */
namespace strange.extensions.mediation.api
{
    public enum MediationEvent
    {
        //From MonoBehaviour.Awake()
        AWAKE,
        /// <summary>
        /// Implicit values follow AWAKE at 0: DESTROYED is 1, ENABLED 2 and DISABLED 3.
        /// </summary>
        DESTROYED,
        ENABLED,
        DISABLED
    }

    public enum MediationExceptionType
    {
        NO_CONTEXT,
        MEDIATOR_VIEW_STACK_OVERFLOW,
        BINDING_RESOLVED_TO_NULL,
        NULL_MEDIATOR,
        IMPLICIT_BINDING_MEDIATOR_TYPE_IS_NULL,
        IMPLICIT_BINDING_VIEW_TYPE_IS_NULL,
        VIEW_NOT_ASSIGNABLE
    }
}
