/*
 * Holds the battle description array that DeserializeBattleDescriptions reads from JSON.
 */
using UnityEngine;

namespace jalnemex.strategy.scene.battlesite
{
	public class BattleEntries  {

		public BattleEntries()
		{
		}

		public BattleEntry[] battles { get; set; }
	}
}
