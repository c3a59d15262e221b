// Stand-in for the game's server: an alliance, its members and the mail sent to it.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	internal class AllianceRecord
	{
		/// <summary>Id, Name, Description, Location, ClanType, MinimumTrophies, BadgeBackgroundId, BadgeIconId.</summary>
		public JsonObject Info;
		public List<string> MemberIds = new List<string>();
		public List<JsonObject> Mail = new List<JsonObject>();

		public string Id
		{
			get { return (string)Info["Id"]; }
		}
	}
}
