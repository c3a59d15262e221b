/*
 * Projectile destination kinds: None as the zero default, Dynamic or Static.
 */
namespace jalnemex.strategy.entity.projectile
{
	public enum ProjectileDestinationType
	{
		None,
		Dynamic,
		Static
	}
}
