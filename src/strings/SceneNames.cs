/*
 * Scene names as string constants; being const, each is compiled into every caller, so changing
 * one needs every caller rebuilt.
 */
namespace jalnemex.strategy.strings
{
    public static class SceneNames
    {
        public const string HOME_SITE = "HomeSite";
        public const string BATTLE_SITE = "BattleSite";
        public const string SINGLE_PLAYER_BATTLE_SITE = "SinglePlayerBattleSite";
        public const string EDIT_DEFAULT_LAYOUT = "EditDefaultLayout";
        public const string EDIT_SITE_LAYOUT = "EditSiteLayout";
        public const string LOADING = "Loading";
        public const string TEST = "Test";
    }
}
