/*
 * Signal carrying an int; RemoveNewEntityCommand dispatches it with the model's new total.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.newEntity
{
    public class NewEntitiesUpdatedSignal : Signal<int>
    {
        
    }
}
