/*
 * Saves the four server addresses from HttpModel as one JSON object to the PlayerServerData
 * resource. The keys Global, Profile, Matchmaking and Social match the HttpServers field names.
 * Example: {"Global":"...","Profile":"...","Matchmaking":"...","Social":"..."}. Addresses that
 * were never set start out null.
 */
using System.Text;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using LitJson;
using strange.extensions.command.impl;

namespace jalnemex.strategy.http
{
    public class SaveHttpModelCommand : Command
    {
        [Inject]
        public HttpModel HttpModel
        {
            get;
            set;
        }
        [Inject]
        public ResourceSaverService ResourceSaverService
        {
            get;
            set;
        }
        public override void Execute()
        {
            HttpServers servers = HttpModel.Servers;
            StringBuilder sb = new StringBuilder();
            JsonWriter writer = new JsonWriter(sb);
            writer.WriteObjectStart();
            writer.WritePropertyName("Global");
            writer.Write(servers.Global);
            writer.WritePropertyName("Profile");
            writer.Write(servers.Profile);
            writer.WritePropertyName("Matchmaking");
            writer.Write(servers.Matchmaking);
            writer.WritePropertyName("Social");
            writer.Write(servers.Social);
            writer.WriteObjectEnd();
            ResourceSaverService.SaverFileString(ResourceType.PlayerServerData, sb.ToString());
        }
    }
}
