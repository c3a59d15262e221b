using jalnemex.strategy.entity;

namespace jalnemex.strategy.scene.battlesite
{
	/// <summary>
	/// One entity of a battle base: its id, type, level and map tile.
	/// </summary>
	public struct BattleEntityEntry
	{
		public int id;
		public EntityType type;
		public int level;
		public int x;
		public int y;
	}
}
