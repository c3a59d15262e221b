/*
 * Parameterless StrangeIoC signal; its dispatch passes no data to listeners.
 */
using strange.extensions.command.impl;
using strange.extensions.signal.impl;


namespace jalnemex.strategy.http
{
    public class HttpBattleResultSignal : Signal {}
}
