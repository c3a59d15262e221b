using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.test
{
    /// <summary>
    /// Mediator of the player stats debug panel.
    /// </summary>
    public class PlayerStatsDebugPanelMediator : Mediator
    {
        [Inject] public PlayerStatsDebugPanelView View { get; set; }
    }
}
