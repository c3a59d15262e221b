/*
 * Logs the device into its server profile. Execute marks the HTTP model as connecting, sends the
 * device's unique identifier as MPID to the global server, and flags the profile as a first login.
 * On success, the reply's player ID and three server hosts are copied into the models and both
 * models are saved through their signals. HttpService.Handshake then carries the session on. On
 * failure only ConnectionLost runs.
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
	/// <summary> Login to a unique profile using SystemInfo.deviceUniqueIdentifier </summary>
	public class HttpLoginCommand : HttpBaseRequestCommand
	{
		[Inject] public HttpService HttpService { get; set; }
		[Inject] public SaveHttpModelSignal SaveHttpModelSignal { get; set; }
		[Inject] public SavePlayerProfileModelSignal SavePlayerProfileModelSignal { get; set; }

		public override void Execute()
		{
			method = "login";

			HttpModel.State = HttpState.Connecting;

			string deviceId = SystemInfo.deviceUniqueIdentifier;
			AddField("MPID", SystemInfo.deviceUniqueIdentifier);

			// Login goes to the global server because the per-player servers are only known once
			// the reply below has been read.
			MakeRequest(HttpModel.Servers.Global);

			PlayerProfileModel.FirstLogin = true;
		}

		public override void Failure(UnityWebRequest www)
		{
			Debug.LogWarning("HttpFailure: HttpLoginCommand: " + www.error);
			ConnectionLost();
		}

		public override void Success(UnityWebRequest www)
		{
			Debug.LogWarning("HttpSuccess: HttpLoginCommand: " + www.downloadHandler.text);
			// LitJson maps the reply's PlayerID, Server1, Server2 and Server3 keys onto the struct
			// fields of the same names.
			Response response = JsonMapper.ToObject<Response>(www.downloadHandler.text);

			Debug.Log(response.PlayerID);

			PlayerProfileModel.ID = response.PlayerID;
			PlayerProfileModel.PrevHqLevel = 0;

			// Store updated server endpoints for this player
			HttpModel.Servers.Profile = string.Format("https://{0}", response.Server1);
			HttpModel.Servers.Matchmaking = string.Format("https://{0}", response.Server2);
			HttpModel.Servers.Social = string.Format("https://{0}", response.Server3);

			// Both models are saved before Handshake runs, so the new ID and endpoints are already
			// stored when it starts.
			SaveHttpModelSignal.Dispatch();
			SavePlayerProfileModelSignal.Dispatch();

			HttpService.Handshake();
		}

		private struct Response
		{
			public string PlayerID;
			public string Server1;
			public string Server2;
			public string Server3;
		}
	}
}
