/*
 * String constants naming fields for player identity, resources, battle results, research, army,
 * alliance and chat data. Each value is a const, so callers compile the text into themselves, and
 * other assemblies must be rebuilt to pick up a changed value. When tracing a field, search for
 * its key text as well as the constant name.
 */
namespace jalnemex.strategy.http
{
	public static class HttpFields
	{
		public const string MPID = "MPID";
		public const string PLAYER_ID = "PlayerID";
		public const string OPPONENT_ID = "OpponentID";
		public const string BATTLE_ID = "BattleID";
		public const string METHOD = "Method";
		/// <summary>
		/// Constant names and key text differ here: PLAYER_NAME is "Name" and EXPERIENCE is "Xp".
		/// </summary>
		public const string PLAYER_NAME = "Name";
		public const string EXPERIENCE = "Xp";
		public const string TROPHIES = "Trophies";
		public const string BEST_TROPHIES = "BestTrophies";
		/// <summary>
		/// GOLD, WATER, GASOLINE and RUBY hold the four currency key names, each spelled as its
		/// constant.
		/// </summary>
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
		/// VALIDATION is the only key written in lower case, "validation"; every other key starts
		/// with a capital letter.
		/// </summary>
		public const string VALIDATION = "validation";
		public const string COLLECTORS = "Collectors";
		public const string VIP_DATA = "VipData";
		public const string POWER = "Power";
		public const string ALLIANCE = "Alliance";
		public const string ALLIANCE_TOP = "AllianceTop";
		public const string MESSAGE = "Message";
	}
}
