/*
 * Projectile effect kinds, from None at 0 through SpringTrap at 4.
 */
namespace jalnemex.strategy.entity.projectile
{
	public enum ProjectileEffectType
	{
		None,
		Damage,
		Heal,
		Buff,
		SpringTrap
	}
}
