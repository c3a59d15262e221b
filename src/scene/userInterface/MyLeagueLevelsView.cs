/*
 * Copies league summaries into its panels in order. Summaries beyond the panel count are dropped,
 * and panels beyond the summary count are left as they were.
 */
using System.Collections.Generic;

using UnityEngine;

using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
	public class MyLeagueLevelsView : View
	{
		[SerializeField]
		public LeagueLevelPanel[] Leagues;

		public void SetupLeagues(List<LeagueData> datas)
		{
			for (var i = 0; i < datas.Count; i++)
			{
				var data = datas[i];

				if (Leagues.Length <= i)
				{
					break;
				}

				var panel = Leagues[i];
				panel.Setup(data);
			}
		}


		/// <summary>
		/// A plain data carrier that MyLeagueLevelsMediator fills.
		/// </summary>
		public class LeagueData
		{
			public string Name;
			public int TrophiesRequired;
			public string IconPath;
			public int DivisionActive;
			public bool Active;
		}
	}
}
