/*
 * Projectile states in order: None, Spawning, Travelling, Destructing, Destroyed, valued 0 to 4.
 */
namespace jalnemex.strategy.entity.projectile
{
	public enum ProjectileStateType
	{
		None,
		Spawning,
		Travelling,
		Destructing,
		Destroyed
	}
}
