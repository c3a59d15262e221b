using jalnemex.core.repositories;
using strange.extensions.signal.impl;


namespace jalnemex.strategy.playerProfile
{
    /// <summary>
    /// This signal is used when the player name update status is recieved.
    /// bool = updated
    /// </summary>
    public class UpdateStatusSignal : Signal<bool>
    {
    }
}
