using jalnemex.strategy.currency;

namespace jalnemex.strategy.scene.battlesite
{
	/// <summary>
	/// The amount of one currency that an entity of a battle base holds as loot.
	/// </summary>
	public struct BattleEntityLootEntry
	{
		public int id;
		public CurrencyType type;
		public int amount;
	}
}
