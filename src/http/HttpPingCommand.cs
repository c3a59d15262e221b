/*
 * Requests get_player_profile with no extra fields. A reply is only logged, while a failure is
 * handled as a lost connection through ConnectionLost.
 */
using UnityEngine;
using strange.extensions.command.impl;
using JetBrains.Annotations;
using UnityEngine.Networking;

namespace jalnemex.strategy.http
{
	/// <summary> Used to retrieve latest data from player profile </summary>
	public class HttpPingCommand : HttpBaseRequestCommand
	{
		public override void Execute()
		{
			method = "get_player_profile";

			MakeRequest();
		}

		public override void Failure(UnityWebRequest www)
		{
			Debug.LogWarning("HttpFailure: HttpPingCommand: " + www.error);
			ConnectionLost();
		}

		public override void Success(UnityWebRequest www)
		{
			Debug.LogWarning("HttpSuccess: HttpPingCommand: " + www.downloadHandler.text);
		}
		
	}
}
