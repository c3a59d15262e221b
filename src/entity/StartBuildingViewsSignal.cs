using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity
{
    /// <summary>
    /// Sent once the building views are started, so mediators can take up the views already spawned.
    /// </summary>
    public class StartBuildingViewsSignal : Signal
    {
    }
}
