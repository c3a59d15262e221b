// Stand-in for the game's server: one multiplayer battle, from the opponent handed out by
// get_battlebase2 to the result that battle_result reports.
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	internal class BattleRecord
	{
		public int Id;
		public string AttackerId;
		public string DefenderId;
		/// <summary>The army the attacker brought, as sent with get_battlebase2.</summary>
		public JsonNode Army;
		/// <summary>Loot offered by the defender's base, and the defender's stock then, by currency type.</summary>
		public int[] Offered = new int[3];
		public int[] Stock = new int[3];
		/// <summary>What battle_result sent (Victory, Stars, Cups, Destroyed, HqDestroyed, Loot, Troops); null until then.</summary>
		public JsonObject Result;
	}
}
