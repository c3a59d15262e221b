/*
 * Serializes the injected AllianceInfo and sends it as the create_alliance data. A successful JSON
 * reply is passed whole to AllianceService.UpdateAlliance.
 */
using System.Text;
using jalnemex.strategy.alliance;
using LitJson;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.http
{
    public class HttpCreateAllianceCommand : HttpRequestCommand
    {
        [Inject]
        public AllianceInfo AllianceInfo { get; set; }

        [Inject]
        public AllianceService AllianceService { get; set; }

        public override void Execute()
        {
            StringBuilder data = AllianceSerializer.Serialize(AllianceInfo);
            MakeRequest("create_alliance", data.ToString(), null);
        }

        public override void Success(JsonData data)
        {
            AllianceService.UpdateAlliance(data);
        }
    }
}
