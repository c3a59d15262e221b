/*
 * Holds ITriggerable targets that callers add and remove; the read-only Triggerables property
 * returns an int.
 */
using strange.framework.api;
using UnityEngine;
using strange.extensions.dispatcher.api;

namespace strange.extensions.dispatcher.api
{
    public interface ITriggerProvider
    {
        void AddTriggerable(ITriggerable target);
        void RemoveTriggerable(ITriggerable target);
        int Triggerables { get; }
    }
}
