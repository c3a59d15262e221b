using strange.extensions.signal.impl;


namespace jalnemex.strategy.entity
{
    /// <summary>
    /// Save entity type model signal.
    /// </summary>
    public class SaveEntityTypeModelSignal : Signal<EntityType>
    { }
}
