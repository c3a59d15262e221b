using strange.extensions.signal.impl;

namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Sent by the behaviour service to turn an entity's view toward a target coordinate.
    /// </summary>
    public class SetEntityRotationSignal : Signal<EntityRotationInfo>
    {
    }
}
