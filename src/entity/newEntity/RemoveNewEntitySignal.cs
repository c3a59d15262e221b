/*
 * Signal carrying one EntityType as its payload.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.newEntity
{
    public class RemoveNewEntitySignal : Signal<EntityType>
    {
        
    }
}
