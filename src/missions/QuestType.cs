/*
 * Quest categories General, Daily, Special and Vip; General is the default 0.
 */
namespace jalnemex.strategy.missions
{
	public enum QuestType
	{
		General,
		Daily,
		Special,
		Vip
	}
}
