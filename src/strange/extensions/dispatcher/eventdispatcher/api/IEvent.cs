/*
 * A settable event type key, target dispatcher and data payload.
 */
namespace strange.extensions.dispatcher.eventdispatcher.api
{
    public interface IEvent
    {
        object type { get; set; }
        IEventDispatcher target { get; set; }
        object data { get; set; }
    }
}
