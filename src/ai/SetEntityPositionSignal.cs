using strange.extensions.signal.impl;

namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Sent when an entity is placed directly on a coordinate (a teleport or a unit's start), not
    /// walked there.
    /// </summary>
    public class SetEntityPositionSignal : Signal<EntityPositionInfo>
    {
    }
}
