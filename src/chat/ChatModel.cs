/*
 * Holds chat state: ChatMessage carries one message's plain fields, and ChatModel keeps separate
 * local and global lists plus a last-seen time starting at DateTime.MinValue.
 */
using System;
using System.Collections.Generic;

namespace jalnemex.strategy.chat {
	
	public class ChatMessage {
		public DateTime Timestamp;
		public string Id;
		public string Name;
		public string Text;
		public string AllianceId;
		public string BadgeIconId;
		public string BadgeBackgroundId;
	}

	public class ChatModel {
        public List<ChatMessage> LocalMessages;

        public List<ChatMessage> GlobalMessages;

		public DateTime LastSeen = DateTime.MinValue;
	}
}
