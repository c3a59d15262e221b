/*
 * Parameterless Strange signal; dispatching it notifies the listeners bound to it.
 */
using jalnemex.core.repositories;
using strange.extensions.signal.impl;


namespace jalnemex.strategy.playerProfile
{
    public class LogoutPlayerSignal : Signal
    {
    }
}
