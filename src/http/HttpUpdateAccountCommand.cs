/*
 * Sends the profile's current email and password as update_account and reports through
 * UpdateStatusSignal: true for a reply without an error key, false when the reply contains one. A
 * transport failure is only logged, and UpdateStatusSignal is not dispatched in that case.
 */
using jalnemex.strategy.http;
using jalnemex.strategy.playerProfile;
using LitJson;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.Networking;

namespace jalnemex.strategy.http
{
	/// <summary> Update email login credentials on server </summary>
	public class HttpUpdateAccountCommand : HttpBaseRequestCommand
	{
		[Inject] public UpdateStatusSignal UpdateStatusSignal { get; set; }
		
		public override void Execute()
		{
			method = "update_account";

			AddField("Email",			PlayerProfileModel.Email);
			AddField("Password",		PlayerProfileModel.Password);

			MakeRequest();
		}

		public override void Failure(UnityWebRequest www)
		{
			Debug.LogWarning("HttpFailure: HttpUpdateCommand: " + www.error);
		}

		public override void Success(UnityWebRequest www)
		{
			Debug.LogWarning("HttpSuccess: HttpUpdateCommand: " + www.downloadHandler.text);

			JsonData jsonData = JsonMapper.ToObject(www.downloadHandler.text);
			if (jsonData.Keys.Contains("error"))
			{
				UpdateStatusSignal.Dispatch(false);
			}
			else
			{
				UpdateStatusSignal.Dispatch(true);
			}
		}
	}
}
