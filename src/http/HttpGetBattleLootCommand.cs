/*
 * Asks the server for one battle's loot by sending the injected BattleID string as the
 * "get_battle_loot" method. Success and failure both only log, so no loot is applied by this
 * command.
 */
using jalnemex.core.extensions;
using jalnemex.core.ui;
using jalnemex.strategy.army;
using jalnemex.strategy.strings;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.currency;
using jalnemex.strategy.config;
using UnityEngine.Networking;

namespace jalnemex.strategy.http
{
	public class HttpGetBattleLootCommand : HttpBaseRequestCommand 
	{
		/// <summary>
		/// This injected string is sent unchanged as the BattleID form field.
		/// </summary>
		[Inject]public string BattleID{ get; set; }

		public override void Execute()
		{
			method = "get_battle_loot";

			AddField("BattleID", BattleID);
			MakeRequest();
		}

		public override void Failure(UnityWebRequest www)
		{   
			UnityEngine.Debug.LogWarning("HttpFailure: HttpGetBattleLootCommand: " + www.error);
		}

		/// <summary>
		/// The reply body is logged but not parsed here.
		/// </summary>
		public override void Success(UnityWebRequest www)
		{
			UnityEngine.Debug.LogWarning("HttpSuccess: HttpGetBattleLootCommand: " + www.downloadHandler.text);

		}

	}
}
