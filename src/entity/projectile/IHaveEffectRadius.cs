/*
 * Gives implementers one read-only float, EffectRadius, with no setter.
 */
namespace jalnemex.strategy.entity.projectile
{
	public interface IHaveEffectRadius
	{
		float EffectRadius
		{
			get;
		}
	}
}
