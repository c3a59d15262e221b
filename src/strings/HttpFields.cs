/*
 * Names of fields sent and read in HTTP requests, kept as constants so that every caller spells
 * them the same way.
 */
namespace jalnemex.strategy.strings
{
	public static class HttpFields
	{
		/// <summary>
		/// Identifiers for the player, opponent and battle, along with the Method field.
		/// </summary>
		public const string MPID = "MPID";
		public const string PLAYER_ID = "PlayerID";
		public const string OPPONENT_ID = "OpponentID";
		public const string BATTLE_ID = "BattleID";
		public const string METHOD = "Method";

		/// <summary>
		/// Profile, battle and save fields. Constant names do not always match their values; for
		/// example, PLAYER_NAME is "Name" and EXPERIENCE is "Xp".
		/// </summary>
		public const string PLAYER_NAME = "Name";
		public const string EXPERIENCE = "Xp";
		public const string TROPHIES = "Trophies";
		public const string BEST_TROPHIES = "BestTrophies";
		public const string GOLD = "Gold";
		public const string WATER = "Water";
		public const string GASOLINE = "Gasoline";
		public const string RUBY = "Ruby";
		public const string ATTACKS_WON = "AttacksWon";
		public const string DEFENCES_WON = "DefencesWon";
		public const string TROOPS_DONATED = "TroopsDonated";
		public const string TROOPS_RECEIVED = "TroopsReceived";
		public const string LAYOUT = "Layout";
		public const string SHIELD_TYPE = "ShieldType";
		public const string VICTORY = "Victory";
		public const string STARS = "Stars";
		public const string CUPS = "Cups";
		public const string DESTROYED = "Destroyed";
		public const string HQ_DESTROYED = "HqDestroyed";
		public const string LOOT = "Loot";
		public const string TROOPS = "Troops";
		public const string SHIELD_REMAINING = "ShieldRemaining";
		public const string ARMY = "Army";
		public const string EMAIL = "Email";
		public const string PASSWORD = "Password";
		public const string RESEARCH = "Research";
		public const string TUTORIAL_FINISHED = "TutorialFinished";
		public const string SINGLE_PLAYER = "SinglePlayer";
		public const string CONTRACTS = "Contracts";
		/// <summary>
		/// VALIDATION is the only value written in lower case.
		/// </summary>
		public const string VALIDATION = "validation";
		public const string COLLECTORS = "Collectors";
		public const string POWER = "Power";
		

	}	
}
