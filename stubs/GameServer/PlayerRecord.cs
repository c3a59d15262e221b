// Stand-in for the game's server: what it keeps for one player.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	internal class PlayerRecord
	{
		public string Id;
		/// <summary>Order of creation, which breaks ties in the rankings.</summary>
		public int Created;
		/// <summary>Profile fields as sent: Name, Xp, Gold, Water, Ruby, Trophies, BestTrophies, AttacksWon, DefencesWon, TroopsDonated, TroopsReceived, Power, TutorialFinished.</summary>
		public Dictionary<string, string> Fields = new Dictionary<string, string>();
		/// <summary>The home site layout: the JSON text update_homesite sent.</summary>
		public string Layout;
		/// <summary>Parsed state under the keys get_player answers with: Profile, Army, Research, Contracts, SinglePlayer, VipData, Collectors.</summary>
		public JsonObject State = new JsonObject();
		public DateTime ShieldUntil;
		public string ShieldType;
		public string AllianceId;
		/// <summary>Attacks on this base not yet fetched by get_defences (AttackTime in Unix seconds).</summary>
		public List<JsonObject> Defences = new List<JsonObject>();
		/// <summary>The battle whose opponent get_battlebase2 handed out last, until battle_result.</summary>
		public BattleRecord Battle;
		/// <summary>Rank at the previous get_top, 0 before any.</summary>
		public int LastRank;
		public List<JsonObject> Telemetry = new List<JsonObject>();

		public int Number(string key)
		{
			string text;
			int value;
			return Fields.TryGetValue(key, out text) && int.TryParse(text, out value) ? value : 0;
		}

		public string Name
		{
			get
			{
				string name;
				return Fields.TryGetValue("Name", out name) ? name : string.Empty;
			}
		}
	}
}
