namespace jalnemex.strategy.scene.battlesite
{
    /// <summary>
    /// A touch on the battle map only records where it began (for camera drags and tile taps);
    /// troops are deployed by the site mediator, not by touch commands.
    /// </summary>
    public class BeginBattleSiteTouchCommand : BeginSiteTouchCommand
    {
    }
}
