using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.test
{
    /// <summary>
    /// The player stats debug panel; its content is set in the prefab.
    /// </summary>
    public class PlayerStatsDebugPanelView : View
    {
    }
}
