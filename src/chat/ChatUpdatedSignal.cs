/*
 * Signal whose argument is the ChatType of the list that changed.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.chat
{	
	public class ChatUpdatedSignal : Signal<ChatType>
	{}
}
