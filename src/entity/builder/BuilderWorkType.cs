/*
 * Kinds of builder jobs, from obstacle removal to single, instant and multi upgrades.
 */
namespace jalnemex.strategy.entity.builder
{
    public enum BuilderWorkType
	{
		None,
		RemoveObstacle,
		ConstructEntity,
		UpgradeEntity,
		InstantUpgradeEntity,
		MultiUpgrade
	}
}
