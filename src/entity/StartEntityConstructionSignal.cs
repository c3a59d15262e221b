#region

using strange.extensions.signal.impl;

#endregion

namespace jalnemex.strategy.entity
{
    /// <summary>
    ///     This signal belongs to the EntityService and refers to handling aspects of finishing the purchase of an
    ///     entity.
    /// </summary>
    public class StartEntityConstructionSignal : Signal<int>
    {
    }
}
