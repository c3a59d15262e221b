/*
 * Callback shapes: one with no arguments, one taking the IEvent payload.
 */
namespace strange.extensions.dispatcher.eventdispatcher.api
{
    public delegate void EmptyCallback();
    public delegate void EventCallback(IEvent payload);
}
