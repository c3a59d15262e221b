/*
 * StrangeIoC signal whose dispatch carries a single AllianceInfo value.
 */
using jalnemex.strategy.alliance;
using jalnemex.strategy.chat;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.http
{
    public class HttpCreateAllianceSignal : Signal<AllianceInfo> { }
}
