using strange.extensions.signal.impl;


namespace jalnemex.strategy.entity
{
    /// <summary>
    /// Select entity signal.
    /// </summary>
    public class SelectEntitySignal : Signal<int>
    { }
}
