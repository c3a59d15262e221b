/*
 * Reports the player's remaining shield time, in whole seconds, to the matchmaking server as
 * "get_defences". The raw reply text is then handed to SaveEnemyRaidSignal. A failure is only
 * logged.
 */
using System;
using jalnemex.core.extensions;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.services;
using jalnemex.core.pools;
using jalnemex.core.ui;
using jalnemex.strategy.currency;
using jalnemex.strategy.army;
using jalnemex.strategy.config;
using jalnemex.strategy.strings;
using jalnemex.strategy.scene;
using jalnemex.strategy.shield;
using LitJson;
using jalnemex.strategy.enemyRaid;
using jalnemex.strategy.scene.userInterface;
using UnityEngine;
using UnityEngine.Networking;

namespace jalnemex.strategy.http
{
	public class HttpGetDefencesCommand : HttpBaseRequestCommand 
	{
		[Inject] public ShieldSetModel ShieldSetModel { get; set; }
		[Inject] public SaveEnemyRaidSignal SaveEnemyRaidSignal { get; set; }

		public override void Execute()
		{
			method = "get_defences";

			var shieldTimeLeft = ShieldSetModel.ShieldInstance.TimeLeft;

			// While the state is Shield, the after-shield guard hours are added to the time left.
			// For example, 2 hours left plus a 1-hour guard sends 10800.
			if(ShieldSetModel.ShieldInstance.ShieldStateType == ShieldStateType.Shield)
			{
				var additionalShieldTime = TimeSpan.FromHours(ShieldSetModel.ShieldInstance.AfterShieldGuardTimeInHours);
				shieldTimeLeft = shieldTimeLeft.Add(additionalShieldTime);
			}

			// Convert.ToInt32 rounds the double to the nearest integer (to even at .5) and throws
			// OverflowException when the value is outside the int range.
			var ShieldRemainingTimeInSeconds = Convert.ToInt32(shieldTimeLeft.TotalSeconds);

			AddField("ShieldRemaining", ShieldRemainingTimeInSeconds);

			MakeRequest(HttpModel.Servers.Matchmaking);
		}

		public override void Failure(UnityWebRequest www)
		{
			Debug.LogWarning("HttpFailure: HttpGetDefencesCommand: " + www.error);
		}

		public override void Success(UnityWebRequest www)
		{
			Debug.LogWarning("HttpSuccess: HttpGetDefencesCommand: " + www.downloadHandler.text);
			// The body is passed on unparsed, so parsing is left to the handlers of this signal.
			SaveEnemyRaidSignal.Dispatch(www.downloadHandler.text);
		}
	}
}
