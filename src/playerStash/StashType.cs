/*
 * Stash kinds: None, Custom, then Water and Gold in Small, Normal, Large and Huge sizes, each with
 * variants 1 and 2.
 */
namespace jalnemex.strategy.playerStash
{
	public enum StashType
	{
		None,
		Custom,
		WaterSmall1,
		WaterSmall2,
		WaterNormal1,
		WaterNormal2,
		WaterLarge1,
		WaterLarge2,
		WaterHuge1,
		WaterHuge2,
		GoldSmall1,
		GoldSmall2,
		GoldNormal1,
		GoldNormal2,
		GoldLarge1,
		GoldLarge2,
		GoldHuge1,
		GoldHuge2
	}
}
