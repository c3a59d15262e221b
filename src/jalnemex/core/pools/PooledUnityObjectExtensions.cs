namespace jalnemex.core.pools
{
    public static class PooledUnityObjectExtensions
    {
        /// <summary>
        /// Safe to call on a null reference.
        /// </summary>
        public static bool IsNullOrNotReady(this PooledUnityObject pooledUnityObject)
        {
            return pooledUnityObject == null || !pooledUnityObject.Ready;
        }
    }
}
