using strange.extensions.mediation.impl;

namespace jalnemex.strategy.entity.wall
{
    /// <summary>
    /// The scene object the building views are parented under. The building mediators are all
    /// attached to it; it has no behaviour of its own.
    /// </summary>
    public class BuildingViewLayer : View
    {
    }
}
