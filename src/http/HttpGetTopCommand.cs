/*
 * Loads the league leaderboard with "get_top". The top entries, the player's index and the season
 * end are copied into LeagueModel, and then LeaderboardLoadedSignal is dispatched. A failure is
 * only logged.
 */
using jalnemex.core.extensions;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.league;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

namespace jalnemex.strategy.http
{
	public class HttpGetTopCommand : HttpBaseRequestCommand
	{
		private	class Response
		{
			public LeagueTopEntry[] top;
			/// <summary>
			/// Stays -1 when the reply has no playerIndex key, because LitJson leaves unmapped
			/// fields at their initial values.
			/// </summary>
			public int playerIndex = -1;
			/// <summary>
			/// The current season's end, in milliseconds since 1970-01-01 UTC.
			/// </summary>
			public long seasonEnd;
		}

		[Inject]public LeagueModel LeagueModel {get;set;}
		[Inject]public LeaderboardLoadedSignal LeaderboardLoadedSignal {get;set;}

		public override void Execute()
		{
			method = "get_top";	
			MakeRequest();
		}

		public override void Failure(UnityWebRequest www)
		{
			Debug.LogWarning("HttpFailure: HttpGetTopCommand: " + www.error);	
		}

		public override void Success(UnityWebRequest www)
		{
			Debug.LogWarning("HttpSuccess: HttpGetTopCommand: " + www.downloadHandler.text);
			Response response = JsonMapper.ToObject<Response>(www.downloadHandler.text);
			LeagueModel.Top = response.top;
			// These are assigned straight from the parsed reply, so a missing top key sets Top to
			// null.
			LeagueModel.TopPlayerIndex= response.playerIndex;
			LeagueModel.SeasonEndTime = response.seasonEnd;
			LeaderboardLoadedSignal.Dispatch();
		}
	}
}
