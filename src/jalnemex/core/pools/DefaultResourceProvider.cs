using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.core.pools
{
    /// <summary>
    /// Pools instances of Resources prefabs by path. Get reuses a returned instance of the path or
    /// instantiates the prefab; Return deactivates the instance and keeps it for the next Get.
    /// </summary>
    public class DefaultResourceProvider : IResourceProvider
    {
        private readonly Dictionary<string, Stack<PooledUnityObject>> _pools = new Dictionary<string, Stack<PooledUnityObject>>();

        /// <summary>
        /// Null when nothing is pooled for path and no prefab loads from it.
        /// </summary>
        public PooledUnityObject Get(string path)
        {
            Stack<PooledUnityObject> pool;
            if (_pools.TryGetValue(path, out pool))
            {
                while (pool.Count > 0)
                {
                    var pooled = pool.Pop();
                    if (pooled.Ready)
                    {
                        pooled.AsGameObject().SetActive(true);
                        return pooled;
                    }
                }
            }

            var prefab = Resources.Load<GameObject>(path);
            if (prefab == null)
            {
                return null;
            }

            return new PooledUnityObject(path, Object.Instantiate(prefab));
        }

        /// <summary>
        /// Takes resource, an instance the caller already made, as the object of path; it joins
        /// the pool of path when it is returned.
        /// </summary>
        public PooledUnityObject Get(string path, object resource)
        {
            return new PooledUnityObject(path, resource as Object);
        }

        public void Return(ref PooledUnityObject pooledUnityObject)
        {
            Return(pooledUnityObject);
            pooledUnityObject = null;
        }

        public void Return(PooledUnityObject pooledUnityObject)
        {
            if (pooledUnityObject == null || !pooledUnityObject.Ready)
            {
                return;
            }

            Stack<PooledUnityObject> pool;
            if (!_pools.TryGetValue(pooledUnityObject.Path, out pool))
            {
                pool = new Stack<PooledUnityObject>();
                _pools.Add(pooledUnityObject.Path, pool);
            }

            if (pool.Contains(pooledUnityObject))
            {
                return;
            }

            pooledUnityObject.AsGameObject().SetActive(false);
            pool.Push(pooledUnityObject);
        }

        /// <summary>
        /// Destroys the returned instances of path; instances still in use are left alone.
        /// </summary>
        public void Clear(string path)
        {
            Stack<PooledUnityObject> pool;
            if (!_pools.TryGetValue(path, out pool))
            {
                return;
            }

            while (pool.Count > 0)
            {
                var pooled = pool.Pop();
                if (pooled.Ready)
                {
                    Object.Destroy(pooled.Object);
                }
            }

            _pools.Remove(path);
        }

        public void ClearAll()
        {
            var paths = new List<string>(_pools.Keys);
            for (var i = 0; i < paths.Count; i++)
            {
                Clear(paths[i]);
            }
        }
    }
}
