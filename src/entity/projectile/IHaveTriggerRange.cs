/*
 * Gives implementers read-only minimum and maximum float ranges as two getters.
 */
namespace jalnemex.strategy.entity.projectile
{
	public interface IHaveTriggerRange
	{
		float RangeMin
		{
			get;
		}

		float RangeMax
		{
			get;
		}
	}
}
