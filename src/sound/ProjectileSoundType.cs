/*
 * Projectile sound events: OnFire, InAir and OnCollision, with None at 0.
 */
namespace jalnemex.strategy.sound
{
	public enum ProjectileSoundType
	{
		None,
		OnFire,
		InAir,
		OnCollision
	}
}
