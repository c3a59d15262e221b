namespace jalnemex.strategy.army.controller
{
    using strange.extensions.signal.impl;

    /// <summary>
    /// Carries no payload; listeners recount themselves.
    /// </summary>
    public partial class UnitCountUpdatedSignal : Signal
    {
    }
}
