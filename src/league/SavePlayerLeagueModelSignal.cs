/*
 * Parameterless signal. Dispatching it passes no data to listeners.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.league
{
    public class SavePlayerLeagueModelSignal : Signal
    {
    }
}
