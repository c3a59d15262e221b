/*
 * Serializes the injected ChatMessage and sends it as global_chat_message data; the inherited
 * Success leaves the reply unused.
 */
using System.Text;
using strange.extensions.command.impl;
using jalnemex.strategy.chat;

namespace jalnemex.strategy.http
{
	public class HttpGlobalChatMessageCommand : HttpRequestCommand
	{
		[Inject]
		public ChatMessage ChatMessage { get; set; }

		public override void Execute()
		{
			StringBuilder data = ChatSerializer.Serialize(ChatMessage);
			MakeRequest("global_chat_message", data.ToString(), null);
		}
	}
}
