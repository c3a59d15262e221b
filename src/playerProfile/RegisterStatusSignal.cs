using strange.extensions.signal.impl;

namespace jalnemex.strategy.playerProfile
{
    /// <summary>
    /// This signal is used when the player registration status is recieved.
    /// bool = registered
    /// </summary>
    public class RegisterStatusSignal : Signal<bool>
    {
    }
}
