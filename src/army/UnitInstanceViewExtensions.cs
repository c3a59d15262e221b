/*
 * Null-safe readiness check. Returns true only when the view exists, its PooledUnityObject exists,
 * and that object's Ready flag is true.
 */
namespace jalnemex.strategy.army
{
    public static class UnitInstanceViewExtensions
    {
        public static bool Ready(this UnitInstanceView view)
        {
            if (view == null)
            {
                return false;
            }

            if (view.PooledUnityObject == null)
            {
                return false;
            }

            if (!view.PooledUnityObject.Ready)
            {
                return false;
            }

            return true;
        }
    }
}
