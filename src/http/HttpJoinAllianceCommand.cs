/*
 * Sends a join_alliance request for the alliance ID in the injected MessageJoinAlliance. Its
 * Callback runs only after a successful reply; a failure is only logged, so the caller hears
 * nothing back.
 */
using LitJson;
using UnityEngine.Networking;
using UnityEngine;
using strange.extensions.command.impl;

namespace jalnemex.strategy.http
{
    public class HttpJoinAllianceCommand : HttpBaseRequestCommand
    {
        [Inject]
        public MessageJoinAlliance MessageJoinAlliance { get; set; }

        public override void Execute()
        {
            method = "join_alliance";
            AddField("Alliance", MessageJoinAlliance.AllianceId);
            MakeRequest();
        }

        public override void Failure(UnityWebRequest www)
        {
            Debug.LogWarning("HttpFailure: HttpJoinAllianceCommand: " + www.error);
        }

        public override void Success(UnityWebRequest www)
        {
            Debug.LogWarning("HttpSuccess: HttpJoinAllianceCommand: " + www.downloadHandler.text);
            MessageJoinAlliance.Callback();
        }
    }
}
