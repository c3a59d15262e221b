/*
 * Says whether damage hits a single target or splashes over an area.
 */
namespace jalnemex.strategy.entity
{
    public enum DamageType
	{
		None,
		SingleTarget,
		AreaSplash,
	}
}
