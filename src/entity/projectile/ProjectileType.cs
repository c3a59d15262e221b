/*
 * Projectile kinds, with None at 0 up to MissileMultiple at 4.
 */
namespace jalnemex.strategy.entity.projectile
{
	public enum ProjectileType
	{
		None,
		Mine,
		Line,
		MissileSingle,
		MissileMultiple
	}
}
