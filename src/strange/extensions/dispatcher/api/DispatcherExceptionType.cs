/*
 * Dispatcher error kinds: no factory, or an illegal callback handler.
 */
using strange.framework.api;

namespace strange.extensions.dispatcher.api
{
    public enum DispatcherExceptionType
    {
        NULL_FACTORY,
        ILLEGAL_CALLBACK_HANDLER
    }
}
