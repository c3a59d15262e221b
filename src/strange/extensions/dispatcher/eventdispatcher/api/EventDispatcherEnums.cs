/*
 * Classifies callbacks by argument count (none, one, or NOT_FOUND) and names the dispatcher error
 * kinds.
 */
namespace strange.extensions.dispatcher.eventdispatcher.api
{
    public enum EventCallbackType
    {
        NO_ARGUMENTS,
        ONE_ARGUMENT,
        NOT_FOUND
    }
    public enum EventDispatcherExceptionType
    {
        EVENT_KEY_NULL,
        EVENT_TYPE_MISMATCH,
        TARGET_INVOCATION
    }
}
