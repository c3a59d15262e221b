/*
 * Converts alliance data to JSON text with a LitJson writer and fills existing objects back from
 * parsed JSON. The player's alliance is written as an object with the details under Info and the
 * member array under Members. A ranking model is written as its type plus an array of alliance
 * details. Enums are written as integers and cast back when read. The Deserialize overloads fill
 * objects the caller passes in and read the same key names that the Serialize overloads write, so
 * renaming a key constant changes both sides.
 */
using System.Collections.Generic;
using jalnemex.strategy.league;
using UnityEngine;
using LitJson;
using System;
using jalnemex.core.extensions;
using System.Text;
using Assets.Scripts.serialization.universal;

namespace jalnemex.strategy.alliance
{
    public class AllianceSerializer
    {
        public const string Key_Id = "Id";
        public const string Key_Name = "Name";
        public const string Key_Description = "Description";
        public const string Key_Location = "Location";
        public const string Key_ClanType = "ClanType";
        public const string Key_Trophies = "Trophies";
        public const string Key_MinimumTrophies = "MinimumTrophies";
        public const string Key_BadgeBackgroundId = "BadgeBackgroundId";
        public const string Key_BadgeIconId = "BadgeIconId";
        public const string Key_LeagueType = "LeagueType";
        public const string Key_Level = "Level";
        public const string Key_TroopsDonated = "TroopsDonated";
        public const string Key_TroopsReceived = "TroopsReceived";
        public const string Key_Info = "Info";
        public const string Key_Members = "Members";
        public const string Key_TopType = "TopType";

        /// <summary>
        /// Returns the builder that holds the JSON rather than a string; call ToString on it to get
        /// the text.
        /// </summary>
        public static StringBuilder Serialize(AllianceModel model)
        {
            var stringBuilder = new StringBuilder();
            var writer = new JsonWriter(stringBuilder);
            Serialize(writer, model);
            return stringBuilder;
        }

        public static StringBuilder Serialize(AllianceInfo info)
        {
            var stringBuilder = new StringBuilder();
            var writer = new JsonWriter(stringBuilder);
            Serialize(writer, info);
            return stringBuilder;
        }

        /// <summary>
        /// Writes the Info object and then the Members array between one object start and end;
        /// Deserialize reads them back by the same two keys.
        /// </summary>
        public static void Serialize(JsonWriter writer, AllianceModel model)
        {
            writer.WriteObjectStart();

            writer.WritePropertyName(Key_Info);
            Serialize(writer, model.Info);

            writer.WritePropertyName(Key_Members);
            Serialize(writer, model.Members);

            writer.WriteObjectEnd();
        }

        /// <summary>
        /// Writes the eight detail properties in a fixed order, with the clan type as its integer
        /// value.
        /// </summary>
        public static void Serialize(JsonWriter writer, AllianceInfo info)
        {
            writer.WriteObjectStart();

            writer.WritePropertyName(Key_Id);
            writer.Write(info.Id);

            writer.WritePropertyName(Key_Name);
            writer.Write(info.Name);

            writer.WritePropertyName(Key_Description);
            writer.Write(info.Description);

            writer.WritePropertyName(Key_Location);
            writer.Write(info.Location);

            writer.WritePropertyName(Key_ClanType);
            writer.Write((int)info.ClanType);

            writer.WritePropertyName(Key_MinimumTrophies);
            writer.Write(info.MinimumTrophies);

            writer.WritePropertyName(Key_BadgeBackgroundId);
            writer.Write(info.BadgeBackgroundId);

            writer.WritePropertyName(Key_BadgeIconId);
            writer.Write(info.BadgeIconId);

            writer.WriteObjectEnd();
        }

        /// <summary>
        /// Writes an array with one object per member, holding the Id, name, trophies, league type
        /// as an integer, level and troop counts; an empty list gives an empty array.
        /// </summary>
        public static void Serialize(JsonWriter writer, List<AllianceMember> members)
        {
            writer.WriteArrayStart();
            for (int i = 0; i < members.Count; i++)
            {
                var member = members[i];
                writer.WriteObjectStart();

                writer.WritePropertyName(Key_Id);
                writer.Write(member.Id);

                writer.WritePropertyName(Key_Name);
                writer.Write(member.Name);

                writer.WritePropertyName(Key_Trophies);
                writer.Write(member.Trophies);

                writer.WritePropertyName(Key_LeagueType);
                writer.Write((int)member.LeagueType);

                writer.WritePropertyName(Key_Level);
                writer.Write(member.Level);

                writer.WritePropertyName(Key_TroopsDonated);
                writer.Write(member.TroopsDonated);

                writer.WritePropertyName(Key_TroopsReceived);
                writer.Write(member.TroopsReceived);

                writer.WriteObjectEnd();
            }
            writer.WriteArrayEnd();
        }

        /// <summary>
        /// Unlike the other overloads, this one returns the finished string. The alliance list goes
        /// under the Members key, which is the key the ranking Deserialize reads it from.
        /// </summary>
        public static string Serialize(AllianceTopModel model)
        {
            var stringBuilder = new StringBuilder();
            var writer = new JsonWriter(stringBuilder);
            writer.WriteObjectStart();

            writer.WritePropertyName(Key_TopType);
            writer.Write((int)model.Type);

            writer.WritePropertyName(Key_Members);
            writer.WriteArrayStart();

            for (int i = 0; i < model.Alliances.Count; i++)
            {
                var ally = model.Alliances[i];
                Serialize(writer, ally);
            }
            writer.WriteArrayEnd();

            writer.WriteObjectEnd();

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Expects the Info and Members keys as Serialize writes them; the details are overwritten
        /// in place and the member list is replaced.
        /// </summary>
        public static void Deserialize(JsonData data, AllianceModel model)
        {
            Deserialize(data[Key_Info], model.Info);
            Deserialize(data[Key_Members], model.Members);
        }

        public static void Deserialize(JsonData data, AllianceInfo info)
        {
            info.Id = data[Key_Id].TryString();
            info.Name = data[Key_Name].TryString();
            info.Description = data[Key_Description].TryString();
            info.Location = data[Key_Location].TryString();
            // The cast accepts any integer, including values that name no ClanType member.
            info.ClanType = (ClanType)data[Key_ClanType].TryInt();
            info.MinimumTrophies = data[Key_MinimumTrophies].TryInt();
            info.BadgeBackgroundId = data[Key_BadgeBackgroundId].TryString();
            info.BadgeIconId = data[Key_BadgeIconId].TryString();
        }

        /// <summary>
        /// Replaces the list's members, so a model filled again holds each member once.
        /// </summary>
        public static void Deserialize(JsonData memberData, List<AllianceMember> members)
        {
            members.Clear();
            for (int i = 0; i < memberData.Count; i++)
            {
                var member = memberData[i];
                var allianceMember = new AllianceMember();
                // Id and Name are read with ToString, unlike the details reader, which uses
                // TryString.
                allianceMember.Id = member[Key_Id].ToString();
                allianceMember.Name = member[Key_Name].ToString();
                allianceMember.Trophies = member[Key_Trophies].TryInt();
                // As with the clan type, the cast turns any integer into a LeagueType.
                allianceMember.LeagueType = (LeagueType)member[Key_LeagueType].TryInt();
                allianceMember.Level = member[Key_Level].TryInt();
                allianceMember.TroopsDonated = member[Key_TroopsDonated].TryInt();
                allianceMember.TroopsReceived = member[Key_TroopsReceived].TryInt();

                members.Add(allianceMember);
            }
        }

        /// <summary>
        /// Reads TopType, then the alliances under "Members"; the list is appended to, not
        /// cleared.
        /// </summary>
        public static void Deserialize(JsonData alliancesData, AllianceTopModel topModel)
        {
            // Reading the same data into one model twice lists each alliance twice; for example,
            // 10 entries become 20.
            topModel.Type = (AllianceTopType)alliancesData[Key_TopType].TryInt();

            var alliances = alliancesData[Key_Members];
            for (int i = 0; i < alliances.Count; i++)
            {
                var allianceData = alliances[i];
                // Each entry is a fresh details object filled by the details reader, so it needs
                // the same eight keys.
                var info = new AllianceInfo();
                Deserialize(allianceData, info);
                topModel.Alliances.Add(info);
            }
        }
    }
}
