using jalnemex.strategy.core;
using UnityEngine;

namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Pooled payload of SetEntityTargetSignal: who targets whom, and the target's centre in world space.
    /// </summary>
    public class EntityTargetingInfo
    {
        public GameEntity Attacker;
        public GameEntity Target;
        public Vector3 TargetCenterPosition;
    }
}
