/*
 * Registers the profile's email and password with the server and reports the result through
 * RegisterStatusSignal. A transport failure and a JSON reply holding an error key both dispatch
 * false. Only an error-free reply saves the profile and dispatches true.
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
	/// <summary> Register email login credentials with server </summary>
	public class HttpRegisterCommand : HttpBaseRequestCommand
	{
		[Inject] public RegisterStatusSignal RegisterStatusSignal { get; set; }
		[Inject] public SavePlayerProfileModelSignal SavePlayerProfileModelSignal { get; set; }
		
		public override void Execute()
		{
			method = "register";

			AddField("Email",			PlayerProfileModel.Email);
			AddField("Password",		PlayerProfileModel.Password);

			MakeRequest();
		}

		public override void Failure(UnityWebRequest www)
		{
			Debug.LogWarning("HttpFailure: HttpRegisterCommand: " + www.error);
			RegisterStatusSignal.Dispatch(false);
		}

		public override void Success(UnityWebRequest www)
		{
			Debug.LogWarning("HttpSuccess: HttpRegisterCommand: " + www.downloadHandler.text);

			JsonData jsonData = JsonMapper.ToObject(www.downloadHandler.text);
			// Rejection arrives as an error key inside an otherwise successful response, so a
			// completed request alone does not mean success.
			if (jsonData.Keys.Contains("error"))
			{
				RegisterStatusSignal.Dispatch(false);
			}
			else
			{
				// The registered e-mail and password are kept with the profile.
				SavePlayerProfileModelSignal.Dispatch();
				// Dispatched after the save, so listeners see the credentials already stored.
				RegisterStatusSignal.Dispatch(true);
			}
		}
	}
}
