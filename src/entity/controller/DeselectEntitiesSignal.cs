/*
 * Declares deselection signals, one carrying a list of integer IDs and one a single integer ID.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.controller
{
    public class DeselectEntitiesSignal : Signal<List<int>>
    {
        
    }

    public class DeselectEntitySignal : Signal<int>
    {
        
    }
}
