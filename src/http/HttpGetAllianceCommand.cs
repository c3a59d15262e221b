/*
 * Fetches one alliance by the ID in the injected MessageGetAlliance. It answers through that
 * message's Callback with a freshly deserialized AllianceModel.
 */
using jalnemex.strategy.alliance;
using LitJson;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.Networking;

namespace jalnemex.strategy.http
{
    public class HttpGetAllianceCommand : HttpBaseRequestCommand
    {
        [Inject]
        public MessageGetAlliance MessageGetAlliance { get; set; }

        public override void Execute()
        {
            method = "get_alliance";
            AddField("Alliance", MessageGetAlliance.AllianceId);
            MakeRequest();
        }

        public override void Failure(UnityWebRequest www)
        {
            Debug.LogWarning("HttpFailure: HttpGetAllianceCommand: " + www.error);
        }

        /// <summary>
        /// Callback runs only here, on success; a failed request is only logged, so the caller gets
        /// no answer.
        /// </summary>
        public override void Success(UnityWebRequest www)
        {
            Debug.LogWarning("HttpSuccess: HttpGetAllianceCommand: " + www.downloadHandler.text);

            // The raw body is parsed here because this command derives straight from the base
            // class rather than from the JSON-forwarding HttpRequestCommand.
            JsonData wwww = JsonMapper.ToObject(www.downloadHandler.text);
            AllianceModel allianceModel = new AllianceModel();

            //deserializer
            AllianceSerializer.Deserialize(wwww, allianceModel);

            MessageGetAlliance.Callback(allianceModel);
        }
    }
}
