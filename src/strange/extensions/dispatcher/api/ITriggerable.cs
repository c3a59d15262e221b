/*
 * Accepts data by generic type or by object key, and each call returns a bool.
 */
namespace strange.extensions.dispatcher.api
{
    public interface ITriggerable
    {
        bool Trigger<T>(object data);
        bool Trigger(object key, object data);
    }
}
