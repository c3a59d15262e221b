
/*
 * Accepts a JalnemexContext through SetApplicationContext.
 */
namespace jalnemex.core.context
{
    public interface IContextAware
    {
        void SetApplicationContext(JalnemexContext context);
    }
}
