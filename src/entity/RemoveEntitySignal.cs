using strange.extensions.signal.impl;


namespace jalnemex.strategy.entity
{
    /// <summary>
    /// Remove entity signal.
    /// </summary>
    public class RemoveEntitySignal : Signal<int>
    { }
}
