/*
 * Displays league details on the top screen: icon, name, trophy range, time left in the season,
 * reward labels for the current or next league, and a loader overlay.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
	public class MyLeagueTopView : View
	{
		[Header("League")]
		[SerializeField]
		private Image LeagueIcon;
		[SerializeField]
		public TextMeshProUGUI LeagueName;
		[SerializeField]
		public TextMeshProUGUI LeagueRankRange;
		[SerializeField]
		public TextMeshProUGUI SeasonEnds;

		[Header("LootBonus")]
		[SerializeField]
		private TextMeshProUGUI BonusCoins;
		[SerializeField]
		private TextMeshProUGUI BonusWater;

		[Header("NextLeague")]
		[SerializeField]
		private GameObject NextLeaguePanel;
		[SerializeField]
		private Image NextLeagueIcon;
		[SerializeField]
		private TextMeshProUGUI NextLeagueName;
		[SerializeField]
		private TextMeshProUGUI NextLeagueCoins;
		[SerializeField]
		private TextMeshProUGUI NextLeagueWater;
		
		[Header("Loader")]
		[SerializeField]
		private GameObject Loader;

		public void SetupLeague(string leagueName, string leagueIconPath, string rankRange, long tSeasonEnds)
		{
			LeagueIcon.sprite = (Sprite)Resources.Load(leagueIconPath, typeof(Sprite));
			LeagueName.text = leagueName;
			LeagueRankRange.text = rankRange;

			// tSeasonEnds is read as milliseconds since the Unix epoch in UTC.
			var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			var leftMiliiSec = tSeasonEnds - (long)(DateTime.UtcNow - epoch).TotalMilliseconds;
			// These are integer divisions: 5,400,000 ms left gives 1 hour and 90 % 60 = 30
			// minutes, shown as "1h 30m"; 1,500,000 ms gives 0 hours and shows "25m".
			var hours = leftMiliiSec / 3600000;
			var minutes = (leftMiliiSec / 60000) % 60;

			// An end time already past lands in the minutes branch with a zero or negative minute
			// count.
			if (hours > 0)
			{
				SeasonEnds.text = string.Format("Season ends in: {0}h {1}m", hours, minutes);
			}
			else
			{
				SeasonEnds.text = string.Format("Season ends in: {0}m", minutes);
			}
		}

		public void SetupNextLeague(string leagueName, string leagueIconPath)
		{
			NextLeagueIcon.sprite = (Sprite)Resources.Load(leagueIconPath, typeof(Sprite));
			NextLeagueName.text = leagueName;
			// Reactivates the panel that HideNextLeague turns off.
			NextLeaguePanel.SetActive(true);
		}

		public void HideNextLeague()
		{
			NextLeaguePanel.SetActive(false);
		}

		public void SetupBonus(int waterBonus, int goldBonus, bool nextLeague = false)
		{
			// The flag picks the label pair: false writes the current league's bonuses, true
			// writes the next league's.
			if (!nextLeague)
			{
				BonusCoins.text = string.Format("{0}", goldBonus.ToSpaceString());
				BonusWater.text = string.Format("{0}", waterBonus.ToSpaceString());
			}
			else
			{
				NextLeagueCoins.text = string.Format("{0}", goldBonus.ToSpaceString());
				NextLeagueWater.text = string.Format("{0}", waterBonus.ToSpaceString());
			}
		}

		public void ShowLoader(bool value)
		{
			Loader.SetActive(value);
		}
	}
}
