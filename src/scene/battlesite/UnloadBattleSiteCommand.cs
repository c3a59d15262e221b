namespace jalnemex.strategy.scene.battlesite
{
    /// <summary>
    /// Unloads the BattleSite scene behind the loading UI.
    /// </summary>
    public class UnloadBattleSiteCommand : UnloadSiteCommand
    {
        protected override string SceneName { get { return "BattleSite"; } }
    }
}
