/*
 * Signal with no payload; dispatching it only notifies listeners.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.battleLog
{
    public class BattleLogClearSignal : Signal {}
}
