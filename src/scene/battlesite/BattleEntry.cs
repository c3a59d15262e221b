namespace jalnemex.strategy.scene.battlesite
{
	/// <summary>
	/// One opponent base as described in JSON (LitJson fills the fields by name): the opponent, its
	/// trophy stakes, its entities and the loot they hold.
	/// </summary>
	public class BattleEntry
	{
		public int id;
		public string name;
		public string opponentID;
		public int trophyReward;
		public int trophyPenalty;
		public BattleEntityEntry[] entities;
		public BattleEntityLootEntry[] entityLoot;
	}
}
