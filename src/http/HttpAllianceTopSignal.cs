/*
 * StrangeIoC signal whose dispatch carries one AllianceTopType value to listeners.
 */
using jalnemex.strategy.alliance;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.http
{
    public class HttpAllianceTopSignal : Signal<AllianceTopType> { }
}
