/*
 * Abstract array pool with one lazily created shared instance. Shared reads the cached field and
 * falls back to EnsureSharedCreated only while the field is still null. That method publishes a
 * pool made by Create() through a compare-exchange, so concurrent first callers all get the same
 * instance. The extension returns an array with clearing and nulls the caller's reference.
 */
using System.Threading;
using System.Runtime.CompilerServices;

namespace System.Buffers
{
    public abstract class ArrayPool<T>
    {
        public abstract T[] Rent(int minimumLength);

        public abstract void Return(T[] array, bool clearArray = false);


        protected ArrayPool() { }

       
        public static ArrayPool<T> Shared
        {
            get
            {
                return s_sharedInstance ?? EnsureSharedCreated();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ArrayPool<T> EnsureSharedCreated()
        {
            // When two threads race, the losing thread's new pool is discarded, and the reread
            // below returns whichever instance won.
            Interlocked.CompareExchange(ref s_sharedInstance, Create(), null);
            return s_sharedInstance;
        }

        public static ArrayPool<T> Create()
        {

            return new DefaultArrayPool<T>();
        }
        
        public static ArrayPool<T> Create(int maxArrayLength, int maxArraysPerBucket)
        {
            return new DefaultArrayPool<T>(maxArrayLength, maxArraysPerBucket);
        }


        private static ArrayPool<T> s_sharedInstance = null;
    }
    public static class ArrayPoolExtensions
    {
        /// <summary>
        /// Nulling the ref argument keeps the caller from touching an array the pool may already
        /// have handed to someone else.
        /// </summary>
        public static void Return<T>(this ArrayPool<T> pool, ref T[] array)
        {
            pool.Return(array, clearArray: true);
            array = null;
        }
    }
}
