
/*
 * Gets called with the JalnemexContext when that context starts and when it is destroyed.
 */
namespace jalnemex.core.context
{
    public interface IContextLifetimeAware
    {
        void OnContextStart(JalnemexContext context);

        void OnContextDestroy(JalnemexContext context);
    }
}
