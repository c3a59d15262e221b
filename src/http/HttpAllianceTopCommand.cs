/*
 * Asks for the top alliances of the injected AllianceTopType, which is sent as its integer value.
 * A JSON reply is deserialized into a new AllianceTopModel, which is then dispatched through
 * AllianceTopSignal.
 */
using jalnemex.strategy.alliance;
using LitJson;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace jalnemex.strategy.http
{
    public class HttpAllianceTopCommand : HttpRequestCommand
    {
        [Inject]
        public AllianceTopType AllianceTopType { get; set; }

        [Inject]
        public AllianceTopSignal AllianceTopSignal { get; set; }

        public override void Execute()
        {
            MakeRequest("top_alliances", (int)AllianceTopType, null);
        }

        public override void Success(JsonData data)
        {
            AllianceTopModel allianceTopModel = new AllianceTopModel();

            //deserializer
            AllianceSerializer.Deserialize(data, allianceTopModel);

            AllianceTopSignal.Dispatch(allianceTopModel);
        }
    }
}
