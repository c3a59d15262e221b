/*
 * Links an email address and password to the account by sending PlayerProfileModel.Email and
 * Password as "link_email". On success it dispatches ReloadGameSignal; on failure it only logs,
 * and the game carries on unchanged.
 */
using jalnemex.core.extensions;
using jalnemex.strategy.strings;
using jalnemex.strategy.http;
using jalnemex.strategy.scene.loading;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Networking;

namespace jalnemex.strategy.http
{
	public class HttpLinkEmailCommand : HttpBaseRequestCommand
	{
		[Inject]public ReloadGameSignal ReloadGameSignal {get;set;}

		public override void Execute()
		{
			method = "link_email";

			// Both values are read when the command runs, so they must already be set on
			// PlayerProfileModel.
			AddField("Email", PlayerProfileModel.Email);
			AddField("Password", PlayerProfileModel.Password);

			MakeRequest();
		}

		public override void Failure(UnityWebRequest www)
		{
			Debug.LogWarning("HttpFailure: HttpLinkEmailCommand: " + www.error);
		}

		public override void Success(UnityWebRequest www)
		{
			Debug.LogWarning("HttpSuccess: HttpLinkEmailCommand: " + www.downloadHandler.text);
			ReloadGameSignal.Dispatch();
		}
	}
}
