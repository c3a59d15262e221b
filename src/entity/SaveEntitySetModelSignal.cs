using strange.extensions.signal.impl;


namespace jalnemex.strategy.entity
{
    /// <summary>
    /// Save entity set model signal.
    /// </summary>
    public class SaveEntitySetModelSignal : Signal
    { }
}
