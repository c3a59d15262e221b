/*
 * Holds Action<T> listeners that can be added, removed one at a time, or cleared.
 */
using UnityEngine;
using System;

namespace jalnemex.core.ui
{
    public interface IEventDispatcher<T> {

        void AddListener(Action<T> handler);

        void RemoveListener(Action<T> handler);

        void ClearListeners();
        
    }
}
