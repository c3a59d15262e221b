/*
 * Mission tabs: None at 0, then base, daily, special and VIP quests at 1 to 4.
 */
namespace jalnemex.strategy.scene.userInterface
{
	public enum MissionTabType
	{
		None,
		BaseQuests,
		DailyQuests,
		SpecialQuests,
		VipQuests
	}
}
