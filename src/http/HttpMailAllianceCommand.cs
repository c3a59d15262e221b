/*
 * Sends the injected string as the Message field of a mail_alliance request on the default server.
 * Success and failure are both only logged, so nothing else learns the outcome.
 */
using UnityEngine;
using UnityEngine.Networking;
using strange.extensions.command.impl;

namespace jalnemex.strategy.http
{
    public class HttpMailAllianceCommand : HttpBaseRequestCommand
    {
        [Inject]
        public string AllianceMessage { get; set; }

        public override void Execute()
        {
            method = "mail_alliance";
            AddField("Message", AllianceMessage);
            MakeRequest();
        }

        public override void Failure(UnityWebRequest www)
        {
            Debug.LogWarning("HttpFailure: HttpMailAllianceCommand: " + www.error);
        }

        public override void Success(UnityWebRequest www)
        {
            Debug.LogWarning("HttpSuccess: HttpMailAllianceCommand: " + www.downloadHandler.text);
        }
    }
}
