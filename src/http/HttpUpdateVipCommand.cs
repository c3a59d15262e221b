/*
 * Sends the VIP status serialized by VipStatusModelSerializer as the VipData field of the
 * update_vip request. It fills RequestData directly instead of using AddField. Both outcomes only
 * log.
 */
using jalnemex.strategy.vip;
using UnityEngine;
using UnityEngine.Networking;

namespace jalnemex.strategy.http
{
    public class HttpUpdateVipCommand : HttpBaseRequestCommand
    {
        [Inject]
        public VipStatusModel VipStatusModel { get; set; }

        private jalnemex.strategy.entity.EntitySetModel entitySetModel;

        public override void Execute()
        {
            method = "update_vip";
            var serializer = new VipStatusModelSerializer();
            RequestData.AddField("VipData", serializer.Serialize(VipStatusModel));
            
            MakeRequest();
        }

        public override void Success(UnityWebRequest www)
        {
            // Logs the request object itself, not its response text.
            Debug.LogWarning("HttpSuccess: HttpUpdateVipCommand: " + www);
        }

        public override void Failure(UnityWebRequest www)
        {
            Debug.LogWarning("HttpFailure: HttpUpdateVipCommand: " + www);
        }
    }
}
