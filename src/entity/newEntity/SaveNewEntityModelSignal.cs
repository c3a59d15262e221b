/*
 * Payload-free signal that RemoveNewEntityCommand dispatches after a change to request a save.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.newEntity
{
    public class SaveNewEntityModelSignal : Signal
    {
        
    }
}
