namespace jalnemex.strategy.scene.singlePlayerBattleSite
{
    /// <summary>
    /// Unloads the SinglePlayerBattleSite scene behind the loading UI.
    /// </summary>
    public class UnloadSinglePlayerBattleSiteCommand : UnloadSiteCommand
    {
        protected override string SceneName { get { return "SinglePlayerBattleSite"; } }
    }
}
