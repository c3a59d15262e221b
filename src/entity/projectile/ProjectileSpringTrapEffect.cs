/*
 * Spring-trap effect for one level: trigger range, effect radius and SpringCapacity. The
 * serializer fills SpringCapacity from that level's value column. The effect type is always
 * SpringTrap.
 */
namespace jalnemex.strategy.entity.projectile {
	public class ProjectileSpringTrapEffect : IProjectileEffect,IHaveTriggerRange,IHaveEffectRadius {
		public int                   Level                { get; set; }
		public ProjectileEffectType  ProjectileEffectType => ProjectileEffectType.SpringTrap;
		public float                 RangeMin             { get; set; }
		public float                 RangeMax             { get; set; }
		public float                 EffectRadius         { get; set; }
		
		public float SpringCapacity;
	}
}
