/*
 * Raid row data with name, rank and loot; TimeAgo is held as a string and Destruction as a float.
 */
namespace jalnemex.strategy.scene.userInterface
{
	public struct RaidViewData
	{
		public string Name;
		public int Rank;
		public string TimeAgo;
		public int LootTrophies;
		public int LootGold;
		public int LootWater;
		public float Destruction;
	}
}
