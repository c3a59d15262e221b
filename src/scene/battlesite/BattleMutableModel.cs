namespace jalnemex.strategy.scene.battlesite
{
	/// <summary>
	/// The player's progress on one single-player battle: stars won, lock state and the loot left.
	/// </summary>
	public class BattleMutableModel
	{
		public int ID { get; set; }

		public int StarsEarned { get; set; }

		public bool Locked { get; set; }

		public BattleEntityLootEntry[] AvailableEntityLoot { get; set; }
	}
}
