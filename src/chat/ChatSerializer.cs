/*
 * Converts chat messages to and from JSON with LitJson. A list becomes a JSON array of objects,
 * and each message becomes an object with seven named string properties. The StringBuilder
 * overloads create a writer over a new builder and delegate to the writer overloads, so messages
 * can also be written into a larger document. Deserialization reads the same keys back.
 */
using Assets.Scripts.serialization.universal;
using LitJson;
using System;
using System.Collections.Generic;
using System.Text;

namespace jalnemex.strategy.chat
{	
	public class ChatSerializer
	{
		/// <summary>
		/// These key names are shared by writing and reading; changing one breaks reading data
		/// written with the old name.
		/// </summary>
		public const string Key_Timestamp = "Timestamp";
		public const string Key_Id = "Id";
		public const string Key_Name = "Name";
		public const string Key_Text = "Text";
        public const string Key_AllianceId = "AllianceId";
        public const string Key_BadgeIconId = "BadgeIconId";
        public const string Key_BadgeBackgroundId = "BadgeBackgroundId";

		public static StringBuilder Serialize(List<ChatMessage> messages)
		{
			StringBuilder sb = new StringBuilder();
			JsonWriter writer = new JsonWriter(sb);
			Serialize(writer, messages);
			return sb;
		}

		public static void Serialize(JsonWriter writer, List<ChatMessage> messages)
		{
			writer.WriteArrayStart();
			for (int i = 0; i < messages.Count; i++)
			{
				Serialize(writer, messages[i]);
			}
			writer.WriteArrayEnd();
		}

		public static StringBuilder Serialize(ChatMessage message)
		{
			StringBuilder sb = new StringBuilder();
			JsonWriter writer = new JsonWriter(sb);
			Serialize(writer, message);
			return sb;
		}

		public static void Serialize(JsonWriter writer, ChatMessage message)
		{
			writer.WriteObjectStart();
			{
				writer.WritePropertyName(Key_Timestamp);
				// The timestamp is stored as its tick count in text, so Deserialize restores the
				// same ticks through long.Parse.
				writer.Write(message.Timestamp.Ticks.ToString());

				writer.WritePropertyName(Key_Id);
				writer.Write(message.Id);

				writer.WritePropertyName(Key_Name);
				writer.Write(message.Name);

				writer.WritePropertyName(Key_Text);
				writer.Write(message.Text);
                
                writer.WritePropertyName(Key_AllianceId);
                writer.Write(message.AllianceId);

                writer.WritePropertyName(Key_BadgeIconId);
                writer.Write(message.BadgeIconId);

                writer.WritePropertyName(Key_BadgeBackgroundId);
                writer.Write(message.BadgeBackgroundId);
            }
			writer.WriteObjectEnd();
		}

		public static void Deserialize(JsonData data, List<ChatMessage> messages)
		{
			// The target list is cleared first, so its contents are replaced rather than extended,
			// with one message per array element in order.
			messages.Clear();
			for (int i = 0; i < data.Count; i++)
			{
				ChatMessage message = new ChatMessage();
				Deserialize(data[i], message);
				messages.Add(message);
			}
		}

        public static void Deserialize(JsonData data, ChatMessage message)
        {
			// new DateTime(ticks) keeps the ticks but not the original DateTimeKind, so the value
			// comes back with an unspecified kind.
			message.Timestamp = new DateTime(long.Parse(data[Key_Timestamp].TryString()));
			message.Id = data[Key_Id].TryString();
			message.Name = data[Key_Name].TryString();
			message.Text = data[Key_Text].TryString();
			message.AllianceId = data[Key_AllianceId].TryString();
			message.BadgeIconId = data[Key_BadgeIconId].TryString();
			message.BadgeBackgroundId = data[Key_BadgeBackgroundId].TryString();
        }
	}
}
