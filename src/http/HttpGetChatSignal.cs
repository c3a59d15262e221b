using jalnemex.strategy.chat;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.http
{
    /// <summary>
    /// StrangeIoC signal whose dispatch carries one ChatType value.
    /// </summary>
    public class HttpGetChatSignal : Signal<ChatType> { }
}
