/*
 * Posts the address held in PlayerProfileModel.ForgotEmail to the server as "forgot_password".
 * Both outcomes are only logged as warnings, so the game state stays unchanged.
 */
using jalnemex.core.extensions;
using jalnemex.strategy.strings;
using jalnemex.strategy.http;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Networking;

namespace jalnemex.strategy.http
{
	public class HttpForgotPasswordCommand : HttpBaseRequestCommand
	{
		public override void Execute()
		{
			method = "forgot_password";

			// ForgotEmail is read when the command runs, so it must be filled in before then.
			AddField("Email", PlayerProfileModel.ForgotEmail);
			MakeRequest();
		}

		public override void Failure(UnityWebRequest www)
		{
			Debug.LogWarning("HttpFailure: HttpForgotPasswordCommand: " + www.error);
		}

		public override void Success(UnityWebRequest www)
		{
			Debug.LogWarning("HttpSuccess: HttpForgotPasswordCommand: " + www.downloadHandler.text);
		}
	}
}
