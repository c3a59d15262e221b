/*
 * Keeps the local and global chat lists in ChatModel and raises ChatUpdatedSignal whenever one
 * changes. Sending builds a message from the player profile, hands it to the matching HTTP signal
 * and appends it locally at once. Fetching only dispatches a request signal. Unread counts compare
 * local message times with the player's last-seen time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.strategy.chat
{	
	public class ChatService
	{
		[Inject]
		public PlayerProfileModel PlayerProfileModel
		{
			get;
			set;
		}

		[Inject]
		public player.PlayerService PlayerService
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

		[Inject]
		public http.HttpLocalChatMessageSignal HttpLocalChatMessageSignal
		{
			get;
			set;
		}

		[Inject]
		public http.HttpGlobalChatMessageSignal HttpGlobalChatMessageSignal
		{
			get;
			set;
		}

		[Inject]
		public http.HttpGetChatSignal HttpGetChatSignal
		{
			get;
			set;
		}

		/// <summary>
		/// Replaces the list reference outright; a type other than Local or Global changes nothing,
		/// but the signal still fires.
		/// </summary>
		public void UpdateMessages(ChatType type, List<ChatMessage> Messages)
		{
            switch (type) {
                case ChatType.Local:
                    ChatModel.LocalMessages = Messages;
                    break;
                case ChatType.Global:
                    ChatModel.GlobalMessages = Messages;
                    break;
            }
			ChatUpdatedSignal.Dispatch(type);
		}

		/// <summary>
		/// Appends to the existing list, so that list must already be set, for example by
		/// UpdateMessages.
		/// </summary>
		public void AddMessage(ChatType type, ChatMessage message)
		{
            switch (type) {
                case ChatType.Local:
                    ChatModel.LocalMessages.Add(message);
                    break;
                case ChatType.Global:
                    ChatModel.GlobalMessages.Add(message);
                    break;
            }
			ChatUpdatedSignal.Dispatch(type);
		}

		public void SendMessage(ChatType type, string text)
		{
			ChatMessage message = new ChatMessage();
			// Only timestamp, id, name and text are filled; the alliance and badge fields stay
			// null.
			message.Timestamp = DateTime.Now;
			message.Id = PlayerProfileModel.ID;
			message.Name = PlayerProfileModel.Name;
			message.Text = text;
			
			switch(type)
			{
			case ChatType.Local:
				HttpLocalChatMessageSignal.Dispatch(message);
				break;
			case ChatType.Global:
                HttpGlobalChatMessageSignal.Dispatch(message);
				break;
			}
			AddMessage(type, message);
		}

		public int GetUnreadMessages(bool markAsRead = true)
		{
            var playerModel = PlayerService.Model;
			int count = 0;
			List<ChatMessage> messages = ChatModel.LocalMessages;
			// Walks back from the newest end until it meets a message older than the last-seen
			// time, so it expects oldest-first order. With messages at 10:00, 10:05 and 10:10 and
			// last seen at 10:04, the count is 2.
			for (int i = messages.Count - 1; i >= 0; i--)
			{
				ChatMessage message = messages[i];
                if (message.Timestamp < playerModel.ChatLastSeen) {
					break;
				}
				count++;
			}
			if (markAsRead)
			{
                playerModel.ChatLastSeen = DateTime.Now;
			}
			return count;
		}

		public void RequestChat(ChatType type)
		{
			HttpGetChatSignal.Dispatch(type);
		}
	}
}
