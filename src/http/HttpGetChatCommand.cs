/*
 * Requests the messages of the injected ChatType, sent as an int. The JSON reply is deserialized
 * into a new list and handed to ChatService under that same chat type.
 */
using System.Collections.Generic;
using jalnemex.strategy.chat;
using LitJson;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.http
{
    public class HttpGetChatCommand : HttpRequestCommand
    {
        [Inject]
        public ChatType ChatType { get; set; }

        [Inject]
        public ChatService ChatService { get; set; }

        public override void Execute()
        {
			MakeRequest("get_chat", (int)ChatType);
        }

        public override void Success(JsonData data)
        {
            List<ChatMessage> messages = new List<ChatMessage>();

            //deserializer
            ChatSerializer.Deserialize(data, messages);
			
			ChatService.UpdateMessages(ChatType, messages);
        }
    }
}
