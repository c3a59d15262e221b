/*
 * Dispatches an int together with a list of Vector2 points to listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.signal.impl;


namespace jalnemex.strategy.pathfinding
{
    public class ArmyUnitPathFoundSignal : Signal<int, List<Vector2>>
    {
        public ArmyUnitPathFoundSignal()
        {
        }
    }
}
