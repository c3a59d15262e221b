/*
 * Holds shared state for single-player battles: descriptions and mutable instances keyed by battle
 * id, the selected and last unlocked ids, and the star cap per battle.
 */
using System.Collections.Generic;
using UnityEngine;
using jalnemex.strategy.scene.battlesite;

namespace jalnemex.strategy.scene.singlePlayerBattleSite
{
	public class SinglePlayerBattleSetModel
	{
		/// <summary>
		/// new int() is 0, so id 0 starts selected until code sets it to -1 or another id.
		/// </summary>
		public int SelectedLevelID = new int();
		public int LastUnlockedLevelID = new int();

		public Dictionary<int, BattleMutableModel> Instances = new Dictionary<int, BattleMutableModel>();
		public Dictionary<int, BattleEntry> Battles = new Dictionary<int, BattleEntry>();
		/// <summary>
		/// These are levels that a victory unlocks besides id + 1; winning 6 also unlocks 8.
		/// </summary>
		public Dictionary<int, List<int>> LevelAdditionalUnlock = new Dictionary<int, List<int>>()
		{
			{ 6, new List<int>{8} },
			{ 8, new List<int>{10} },
			{ 14, new List<int>{16} },
		};

		public int StarCountPerBattle = 5;

		public BattleEntry GetSelectedBattleEntry()
		{
			return Battles.ContainsKey(SelectedLevelID) ? Battles[SelectedLevelID] : null;
		}

		public int GetMaxID()
		{
			// The result is 0 for an empty Battles or when every id is negative.
			int returned = 0;
			foreach (var battle in Battles)
			{
				if (battle.Value.id > returned)
				{
					returned = battle.Value.id;
				}
			}

			return returned;
		}
	}
}
