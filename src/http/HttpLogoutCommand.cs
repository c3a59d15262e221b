/*
 * Signs the email account out. Execute adds the current Email as the only field, then clears Email
 * and Password, sets ForceReload and saves the profile before the request goes out. The reply is
 * only logged, so the local sign-out stands either way.
 */
using jalnemex.strategy.http;
using jalnemex.strategy.playerProfile;
using jalnemex.strategy.playerProfile.controller;
using LitJson;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.Networking;

namespace jalnemex.strategy.http
{
	/// <summary> Remove email login credentials from server </summary>
	public class HttpLogoutCommand : HttpBaseRequestCommand
	{
		[Inject] public LogoutPlayerSignal LogoutPlayerSignal { get; set; }
		[Inject] public SavePlayerProfileModelSignal SavePlayerProfileModelSignal { get; set; }

		public override void Execute()
		{
			method = "logout";
			// Read before the clear below, or the request would carry a null email.
			AddField("Email",			PlayerProfileModel.Email);

			PlayerProfileModel.Email = null;
			PlayerProfileModel.Password = null;
			PlayerProfileModel.ForceReload = true;
			SavePlayerProfileModelSignal.Dispatch();

			MakeRequest();
		}

		public override void Failure(UnityWebRequest www)
		{
			Debug.LogWarning("HttpFailure: HttpLogoutCommand: " + www.error);
		}

		public override void Success(UnityWebRequest www)
		{
			Debug.LogWarning("HttpSuccess: HttpLogoutCommand: " + www.downloadHandler.text);
		}
	}
}
