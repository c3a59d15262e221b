using UnityEngine;

namespace jalnemex.core.pools
{
    /*
        resource pooling system
    */
    public interface IResourceProvider
    {
        //promise - returns resource
        PooledUnityObject Get(string path);

        /// <summary>
        /// Gets an object for path, with resource given for when the pool has to create one.
        /// </summary>
        PooledUnityObject Get(string path, object resource);

        //method that allows user to return resource to pool
        void Return(ref PooledUnityObject pooledUnityObject);

        /// <summary>
        /// Puts the object back in its pool; the ref overload lets the caller's reference be
        /// changed too.
        /// </summary>
        void Return(PooledUnityObject pooledUnityObject);

        /// <summary>
        /// Clear empties the pool for one path; ClearAll empties every pool.
        /// </summary>
        void Clear(string path);

        void ClearAll();
    }


}
