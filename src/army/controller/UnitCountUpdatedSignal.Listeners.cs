using strange.extensions.signal.impl;

namespace jalnemex.strategy.army.controller
{
    /// <summary>
    /// Carries no payload; listeners read the new counts themselves.
    /// </summary>
    public partial class UnitCountUpdatedSignal : Signal { }
}
