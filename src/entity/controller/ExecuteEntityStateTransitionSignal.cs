using strange.extensions.signal.impl;


namespace jalnemex.strategy.entity.controller
{
    /// <summary>
    /// Execute entity state transition signal.
    /// </summary>
    public class ExecuteEntityStateTransitionSignal : Signal<int, EntityCommandType>
    { }
}
