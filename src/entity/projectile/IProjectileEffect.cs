/*
 * Describes a projectile effect by a read-only kind and a settable level.
 */
namespace jalnemex.strategy.entity.projectile
{
	public interface IProjectileEffect
	{
		int Level { get; set; }
		ProjectileEffectType ProjectileEffectType { get; }
	}
}
