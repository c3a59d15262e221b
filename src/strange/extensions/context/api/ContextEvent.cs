/*
 * Context lifecycle events; START is the only member, with value 0.
 */
namespace strange.extensions.context.api
{
    public enum ContextEvent
    {
        START
    }
}
