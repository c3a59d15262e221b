using jalnemex.strategy.http;
using jalnemex.strategy.playerProfile;
using jalnemex.strategy.playerProfile.controller;
using LitJson;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.Networking;

namespace jalnemex.strategy.http
{
	/// <summary> Login to a profile using email </summary>
	public class HttpLoginEmailCommand : HttpBaseRequestCommand
	{
		[Inject] public LoginStatusSignal LoginStatusSignal { get; set; }
		[Inject] public SavePlayerProfileModelSignal SavePlayerProfileModelSignal { get; set; }
		
		public override void Execute()
		{
			method = "login_email";

			AddField("Email",			PlayerProfileModel.Email);
			AddField("Password",		PlayerProfileModel.Password);

			MakeRequest();
		}

		public override void Failure(UnityWebRequest www)
		{
			Debug.LogWarning("HttpFailure: HttpLoginEmailCommand: " + www.error);
		}

		public override void Success(UnityWebRequest www)
		{
			Debug.LogWarning("HttpSuccess: HttpLoginEmailCommand: " + www.downloadHandler.text);

			JsonData jsonData = JsonMapper.ToObject(www.downloadHandler.text);
			// Any reply with an "error" key counts as a rejected login, whatever its value.
			if (jsonData.Keys.Contains("error"))
			{
				// Bad credentials are cleared and saved so they are not sent again on the next
				// launch.
				PlayerProfileModel.Email = null;
				PlayerProfileModel.Password = null;
				SavePlayerProfileModelSignal.Dispatch();
				LoginStatusSignal.Dispatch(false);
			}
			else
			{
				// The device now stands for the account: leaving the connected state keeps this install's
				// pending requests from going out under it before the reload connects as the account.
				HttpModel.State = HttpState.Loaded;
				// Saved before the status, whose success reloads the game from the saved profile.
				SavePlayerProfileModelSignal.Dispatch();
				LoginStatusSignal.Dispatch(true);
			}
		}
	}
}
