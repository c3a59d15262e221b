using strange.extensions.signal.impl;

namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Sent by the behaviour service to stop every running action of an entity's view.
    /// </summary>
    public class SetEntityStopAllSignal : Signal<EntityStopAllActionsInfo>
    {
    }
}
