/*
 * Damage effect for one projectile level. In ApplyProjectileEffectsCommand, DamageType chooses
 * single-target or area damage and EffectRadius bounds the area. RangeMin and RangeMax form its
 * trigger range.
 */
namespace jalnemex.strategy.entity.projectile
{
    public class ProjectileDamageEffect : IProjectileEffect, IHaveTriggerRange, IHaveEffectRadius
    {
        public int Level { get; set; }
        public ProjectileEffectType ProjectileEffectType { get { return ProjectileEffectType.Damage; } }

        public DamageType DamageType { get; set; }
        public float Value { get; set; }
        public float EffectRadius { get; set; }
        
        public float RangeMin { get; set; }
        public float RangeMax { get; set; }

    }
}
