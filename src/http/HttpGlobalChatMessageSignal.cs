using strange.extensions.signal.impl;
using jalnemex.strategy.chat;

namespace jalnemex.strategy.http
{
	/// <summary>
	/// StrangeIoC signal whose dispatch carries one ChatMessage value.
	/// </summary>
	public class HttpGlobalChatMessageSignal : Signal<ChatMessage> {}
}
