/*
 * Strange signal that hands one string argument to each listener on dispatch.
 */
using jalnemex.core.repositories;
using strange.extensions.signal.impl;


namespace jalnemex.strategy.playerProfile.controller
{
    public class PlayerNameChangedSignal : Signal<string>
    {
    }
}
