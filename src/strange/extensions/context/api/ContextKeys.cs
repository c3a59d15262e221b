/*
 * Keys naming the context, its view, and its local and cross-context dispatchers.
 */
using strange.extensions.dispatcher.eventdispatcher.api;

namespace strange.extensions.context.api
{
    public enum ContextKeys
    {
        CONTEXT,
        CONTEXT_VIEW,
        CONTEXT_DISPATCHER,
        CROSS_CONTEXT_DISPATCHER
    }
}
