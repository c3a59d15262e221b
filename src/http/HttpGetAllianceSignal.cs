/*
 * StrangeIoC signal whose dispatch carries one MessageGetAlliance value.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.http
{
    public class HttpGetAllianceSignal : Signal<MessageGetAlliance> { }
}
