/*
 * Parameterless Strange signal; dispatching it runs the listeners or commands bound to it.
 */
using jalnemex.core.repositories;
using strange.extensions.signal.impl;


namespace jalnemex.strategy.playerProfile.controller
{
    public class SavePlayerProfileModelSignal : Signal
    {
    }
}
