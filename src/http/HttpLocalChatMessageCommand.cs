/*
 * Serializes the injected ChatMessage and sends it as local_chat_message data; the inherited
 * Success leaves the reply unused.
 */
using jalnemex.strategy.chat;
using strange.extensions.command.impl;
using System.Text;

namespace jalnemex.strategy.http
{
	public class HttpLocalChatMessageCommand : HttpRequestCommand
	{
		[Inject]
		public ChatMessage ChatMessage { get; set; }

		public override void Execute()
		{
			StringBuilder data = ChatSerializer.Serialize(ChatMessage);
			MakeRequest("local_chat_message", data.ToString(), null);
		}
	}
}
