using System;
using System.Collections.Generic;
using jalnemex.strategy.core;

namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Payload of SetEntityPathSignal: the path an entity walks, from DepartTime to ArrivalTime.
    /// </summary>
    public class EntityPathInfo
    {
        public GameEntity GameEntity;
        public List<Coordinate> Path;
        public DateTime DepartTime;
        public DateTime ArrivalTime;
    }
}
