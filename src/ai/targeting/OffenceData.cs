/*
 * Holds an attacker's targeting data: its entity and projectile types, the target types it can
 * attack and prefers, its range and per-target-type multipliers. IsPreferred and CanAttack return
 * true when the given type shares at least one bit with PreferredTarget or TargetType. A type of
 * 0, or a mask of 0, always gives false.
 */
using jalnemex.core;
using jalnemex.core.collections;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.ai.targeting
{
    public class OffenceData : IHaveID
    {
        public int ID
        {
            get;
            set;
        }

        public EntityType EntityType;
        public TargetType PreferredTarget;

        public EntityType ProjectileType;
        
        public TargetType TargetType;
        
        public TargetRange Range;

        public IReadOnlyDictionary<TargetType, float> Multipliers;
        
        public bool IsPreferred(TargetType type)
        {
            return !((PreferredTarget & type) == 0);
        }

        public bool CanAttack(TargetType type)
        {
            return !((TargetType & type) == 0);
        }
    }
}
