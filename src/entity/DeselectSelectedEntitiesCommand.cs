/*
 * Declares two parameterless signals, so listeners learn only that a deselection was raised.
 */
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.entity
{
    public class DeselectSelectedEntitiesSignal : Signal
    {
        
    }
    
    public class DeselectSelectedEntitySignal : Signal
    {
        
    }
}
