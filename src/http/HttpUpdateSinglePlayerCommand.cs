/*
 * Loads the single-player battle models file, parses it with LitJson and writes it back out as
 * compact JSON. The result is sent as the SinglePlayer field of the update_single_player request.
 * If the file is not valid JSON, JsonMapper.ToObject throws before any request is made.
 */
using System.Text;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

namespace jalnemex.strategy.http
{
    public class HttpUpdateSinglePlayerCommand : HttpBaseRequestCommand
    {
        [Inject]
        public ResourceLoaderService ResourceLoaderService
        {
            get;
            set;
        }
        public override void Execute ()
        {
            method = "update_single_player";

            StringBuilder sb = new StringBuilder();
            JsonWriter writer = new JsonWriter(sb);
            
            string data = ResourceLoaderService.LoadFile(ResourceType.SinglePlayerBattleModels);
            JsonData jsonData = JsonMapper.ToObject(data);

            jsonData.ToJson(writer);
            AddField ("SinglePlayer", sb.ToString());
            MakeRequest ();
        }
        public override void Failure(UnityWebRequest www)
        {
            Debug.LogWarning ("HttpFailure: HttpUpdateSinglePlayerCommand: " + www.error);
        }
        public override void Success(UnityWebRequest www)
        {
            Debug.LogWarning ("HttpSuccess: HttpUpdateSinglePlayerCommand: " + www.downloadHandler.text);
        }
    }
}
