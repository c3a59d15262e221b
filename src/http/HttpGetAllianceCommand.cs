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
        public AllianceTopType AllianceTopType { get; set; }

        [Inject]
        public AllianceTopSignal AllianceTopSignal { get; set; }

        public override void Execute()
        {
            method = "get_alliance";
            AddField("AllianceTop", (int)AllianceTopType);
            MakeRequest();
        }

        public override void Failure(UnityWebRequest www)
        {
            Debug.LogWarning("HttpFailure: HttpGetAllianceCommand: " + www.error);
        }

        public override void Success(UnityWebRequest www)
        {
            Debug.LogWarning("HttpSuccess: HttpGetAllianceCommand: " + www.downloadHandler.text);

            JsonData wwww = JsonMapper.ToObject(www.downloadHandler.text);
            AllianceTopModel allianceTopModel = new AllianceTopModel();

            //deserializer
            AllianceSerializer.Deserialize(wwww, allianceTopModel);

            AllianceTopSignal.Dispatch(allianceTopModel);
        }
    }
}
