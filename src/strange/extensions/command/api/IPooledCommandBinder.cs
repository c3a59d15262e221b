/*
 * Exposes a typed Pool for each command type and a switch for whether pooling is on.
 */
using UnityEngine;
using strange.extensions.pool.impl;

namespace strange.extensions.command.api
{
    public interface IPooledCommandBinder
    {
        global::strange.extensions.pool.impl.Pool<T> GetPool<T>();
        bool usePooling { get; set; }
    }
}
