using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.core.pools
{
    /// <summary>
    /// An object handed out by an IResourceProvider, remembering the path of the pool it goes back
    /// to. It is Ready once it holds a live object.
    /// </summary>
    public class PooledUnityObject
    {
        public string Path;
        public Object Object;

        public PooledUnityObject(string path, Object obj)
        {
            Path = path;
            Object = obj;
        }

        public bool Ready
        {
            get { return Object != null; }
        }

        public Transform transform
        {
            get { return AsTransform(); }
        }

        public GameObject AsGameObject()
        {
            return Object as GameObject;
        }

        public Transform AsTransform()
        {
            var gameObject = AsGameObject();
            return gameObject == null ? null : gameObject.transform;
        }

        public T GetComponent<T>()
        {
            return AsGameObject().GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return AsGameObject().GetComponentInChildren<T>();
        }

        /// <summary>
        /// The child at name, a direct child's name or a path below the root; null when missing.
        /// </summary>
        public Transform GetChild(string name)
        {
            return AsTransform().Find(name);
        }

        /// <summary>
        /// Adds every direct child called name to buffer; false when there is none.
        /// </summary>
        public bool GetChildren(string name, IList<Transform> buffer)
        {
            var root = AsTransform();
            var found = false;
            for (var i = 0; i < root.childCount; i++)
            {
                var child = root.GetChild(i);
                if (child.name == name)
                {
                    buffer.Add(child);
                    found = true;
                }
            }

            return found;
        }
    }
}
