/*
 * Runs a chat round trip: it requests the local chat, and on the first update sends a test
 * message. Each handler removes itself before the next is added, so each runs once.
 */
using jalnemex.strategy.chat;
using strange.extensions.context.api;

namespace jalnemex.strategy.chat
{	
	public class ChatTest
	{
		[Inject]
		public ChatService ChatService
		{
			get;
			set;
		}

		[Inject]
		public ChatModel ChatModel
		{
			get;
			set;
		}

		[Inject]
		public ChatUpdatedSignal ChatUpdatedSignal
		{
			get;
			set;
		}
		
		public void StartTest()
		{
			ChatUpdatedSignal.AddListener(AddMessages);
			ChatService.RequestChat(ChatType.Local);
		}

		void AddMessages(ChatType type)
		{
			ChatUpdatedSignal.RemoveListener(AddMessages);

			ChatUpdatedSignal.AddListener(SendedMessage);
			ChatService.SendMessage(ChatType.Local, "test-message");
		}

		void SendedMessage(ChatType type)
		{
			ChatUpdatedSignal.RemoveListener(SendedMessage);
		}
	}
}
