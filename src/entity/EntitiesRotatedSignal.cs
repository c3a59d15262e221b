/*
 * Declares a signal whose payload is a list of integer IDs.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.entity
{
    public class EntitiesRotatedSignal : Signal<List<int>>
    {
        
    }
}
