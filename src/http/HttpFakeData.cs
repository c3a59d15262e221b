/*
 * Produces canned JSON replies for a few request methods without any network call. Get chooses a
 * generator by method name and returns null for any other name. Each generator builds model
 * objects, serializes them with AllianceSerializer or ChatSerializer, and parses that text back
 * with JsonMapper.ToObject. Callers therefore get a JsonData tree of the same kind
 * HttpService.HandleRequestSuccess passes to its callbacks. Random and clock values make repeated
 * calls return different content.
 */
using System.Text;
using jalnemex.strategy.alliance;
using jalnemex.strategy.chat;
using jalnemex.strategy.player;
using LitJson;
using UnityEngine;

namespace jalnemex.strategy.http
{
    public class HttpFakeData
    {
        [Inject]
        public AllianceService AllianceService
        {
            get;
            set;
        }
        [Inject]
        public PlayerModel PlayerModel
        {
            get;
            set;
        }
        [Inject]
        public PlayerProfileModel PlayerProfileModel
        {
            get;
            set;
        }

        public HttpFakeData()
        {

        }

        public JsonData Get(string method, string data)
        {
            switch(method)
            {
                case "create_alliance":
                    return CreateAlliance(data);
                case "join_alliance":
                    return JoinAlliance(data);
                case "top_alliances":
                    return TopAlliances(data);
                case "get_chat":
                    return GetChat(data);
            }

            return null;
        }

        /// <summary>
        /// Reads the submitted alliance info from JSON, replaces its id with a fixed value, and
        /// adds the current player as the only member, ranked Leader, with fixed level, trophy and
        /// donation numbers.
        /// </summary>
        public JsonData CreateAlliance (string infoData)
        {
            JsonData data = JsonMapper.ToObject(infoData);
            AllianceInfo allianceInfo = new AllianceInfo();
            AllianceSerializer.Deserialize(data, allianceInfo);
            allianceInfo.Id = "FakeCreatedAlliance";
            AllianceModel alliance = new AllianceModel
            {
                Info = allianceInfo
            };
            alliance.Members.Add(new AllianceMember
            {
                Id = PlayerProfileModel.ID,
                Name = PlayerProfileModel.Name,
                Trophies = 100,
                LeagueType = jalnemex.strategy.league.LeagueType.Bronze,
                MemberRank = AllianceMemberRankType.Leader,
                Level = 1,
                TroopsDonated = 10,
                TroopsReceived = 20
            });
            StringBuilder sb = AllianceSerializer.Serialize(alliance);
            return JsonMapper.ToObject(sb.ToString());
        }

        public JsonData JoinAlliance(string allianceId)
        {
            return null;
        }

        /// <summary>
        /// topType must be the integer text of an AllianceTopType, such as "1"; int.Parse throws
        /// FormatException on anything non-numeric. The result always holds exactly ten alliances.
        /// </summary>
        public JsonData TopAlliances(string topType)
        {
            AllianceTopModel model = new AllianceTopModel();
            model.Type = (AllianceTopType) int.Parse(topType);
            for (int i = 0; i < 10; ++i)
            {
                // Id, name and description of each entry all come from the current time formatted
                // as a string.
                string number = System.DateTime.Now.ToString();
                // Unity's integer Random.Range excludes its upper bound, so it returns 0 or 1 and
                // each entry gets a minimum of 100 or 0 trophies with even odds.
                AllianceInfo allianceInfo = new AllianceInfo()
                {
                    Id = number,
                    Name = "Clan-"+number,
                    Description = "Description-" + number,
                    ClanType = jalnemex.strategy.alliance.ClanType.AnyoneCanJoin,
                    MinimumTrophies = Random.Range(0, 2) == 1 ? 100 : 0
                };
                model.Alliances.Add(allianceInfo);
            }
            string modelSerialized = AllianceSerializer.Serialize(model);
            return JsonMapper.ToObject(modelSerialized);
        }

        /// <summary>
        /// Builds twenty messages, GeneratedUser_0 to GeneratedUser_19, each stamped with the
        /// current time and carrying the text "Hello World" plus its index.
        /// </summary>
        public JsonData GetChat(string chatType)
        {
            ChatType type = (ChatType) int.Parse(chatType);
            var messages = new System.Collections.Generic.List<ChatMessage>();
            for (int i = 0; i < 20; ++ i)
            {
                string playerName = "GeneratedUser_" + i;
                ChatMessage message = new ChatMessage
                {
                    Timestamp = System.DateTime.Now,
                    Id = playerName,
                    Name = playerName,
                    Text = "Hello World " + i
                };
                messages.Add(message);
            }

            StringBuilder sb = ChatSerializer.Serialize(messages);
            return JsonMapper.ToObject(sb.ToString());
        }
    }
}
