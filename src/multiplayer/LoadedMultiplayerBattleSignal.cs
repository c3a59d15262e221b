/*
 * Parameterless strange signal; dispatching it gives listeners no data.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.multiplayer
{
    public class LoadedMultiplayerBattleSignal : Signal
    {
        public LoadedMultiplayerBattleSignal()
        {
        }
    }
}
