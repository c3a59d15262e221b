/*
 * Method names for server calls, written in lower snake case. They are grouped into account calls,
 * profile and home base calls, queries, and update and get pairs for each feature.
 */
namespace jalnemex.strategy.strings
{
	public static class HttpMethods
	{
		/// <summary>
		/// Account and session methods: login by ID or email, logout, register, profile reset and
		/// save restore.
		/// </summary>
		public const string LOGIN = "login";
		public const string LOGIN_EMAIL = "login_email";
		public const string LOGOUT = "logout";
		public const string REGISTER = "register";
		public const string RESET_PROFILE = "reset_profile";
		public const string RESTORE_SAVE = "restore_save";

		public const string UPDATE_PLAYER_PROFILE = "update_player_profile";
		public const string UPDATE_HOMESITE = "update_homesite";

		/// <summary>
		/// Read calls for the profile, home site, battle base and battle loot, plus ping.
		/// </summary>
		public const string GET_PLAYER_PROFILE = "get_player_profile";
		public const string PING = "ping";
		public const string GET_HOMESITE = "get_homesite";
		public const string GET_BATTLEBASE = "get_battlebase";
		public const string GET_BATTLE_LOOT = "get_battle_loot";

		/// <summary>
		/// Leaderboards, defences, shield purchase, battle results, telemetry, email linking,
		/// offers, research, password reset and default layout.
		/// </summary>
		public const string GET_TOP = "get_top";
		public const string GET_DEFENCES = "get_defences";
		public const string BUY_SHIELD = "buy_shield";
		public const string BATTLE_RESULT = "battle_result";
		public const string TELEMETRY = "telemetry";
		public const string LINK_EMAIL = "link_email";
		public const string SPECIAL_OFFERS = "special_offers";
		public const string UPDATE_RESEARCH = "update_research";
		public const string GET_RESEARCH = "get_research";
		public const string FORGOT_PASSWORD = "forgot_password";
		public const string UPDATE_DEFAULT_LAYOUT = "update_default_layout";

		/// <summary>
		/// Army, single player, contracts, collectors and player each have an update_ method and a
		/// get_ method with the same suffix.
		/// </summary>
		public const string UPDATE_ARMY = "update_army";
		public const string GET_ARMY = "get_army";

		public const string UPDATE_SINGLE_PLAYER = "update_single_player";
		public const string GET_SINGLE_PLAYER = "get_single_player";

		public const string UPDATE_CONTRACTS = "update_contracts";
		public const string GET_CONTRACTS = "get_contracts";

		
		public const string UPDATE_COLLECTORS  = "update_collectors";
		public const string GET_COLLECTORS = "get_collectors";
		
		public const string UPDATE_PLAYER  = "update_player";
		public const string GET_PLAYER = "get_player";
		
	}
}
