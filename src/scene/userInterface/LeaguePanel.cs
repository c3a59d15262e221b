/*
 * Fills one leaderboard row: a rank number with an optional arrow and coloured change count,
 * player and clan names with an own-row highlight, and four stat labels. The three Setup methods
 * write separate fields, so they can be called in any order, and each call overwrites whatever a
 * recycled row showed before.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
	public class LeaguePanel : MonoBehaviour
	{
		[Header("Rank")]
		[SerializeField]
		private TextMeshProUGUI Rank;
		[SerializeField]
		private TextMeshProUGUI RankChange;
		[SerializeField]
		private GameObject ArrowUp;
		[SerializeField]
		private GameObject ArrowDown;
		[SerializeField]
		private Color RankUpColor;
		[SerializeField]
		private Color RankDownColor;

		[Header("Player")]
		[SerializeField]
		private TextMeshProUGUI PlayerName;
		[SerializeField]
		private Image ClanIcon;
		[SerializeField]
		private TextMeshProUGUI ClanName;
		[SerializeField]
		private GameObject Highlight;

		[Header("Stats")]
		[SerializeField]
		private TextMeshProUGUI AttacksWon;
		[SerializeField]
		private TextMeshProUGUI DefencesWon;
		[SerializeField]
		private TextMeshProUGUI CupsTotal;
		[SerializeField]
		private TextMeshProUGUI Power;

		public void SetupRank(int rank, int rankChange)
		{
			// Rank 5 is shown as "5.".
			Rank.text = string.Format("{0}.", rank);

			// No change hides the count and both arrows, so a recycled row keeps no stale arrow.
			if (rankChange == 0)
			{
				RankChange.gameObject.SetActive(false);
				ArrowUp.SetActive(false);
				ArrowDown.SetActive(false);
			}
			else
			{
				RankChange.gameObject.SetActive(true);
				// Only the magnitude is printed and the sign is carried by the arrow and the
				// colour: -3 shows "3" with the down arrow in RankDownColor.
				RankChange.text = Mathf.Abs(rankChange).ToString();

				if (rankChange > 0)
				{
					RankChange.color = RankUpColor;
					ArrowUp.SetActive(true);
					ArrowDown.SetActive(false);
				}
				else
				{
					RankChange.color = RankDownColor;
					ArrowUp.SetActive(false);
					ArrowDown.SetActive(true);
				}
			}
		}

		public void SetupPlayer(string playerName, string clanName, bool isOwn)
		{
			this.PlayerName.text = playerName;
			ClanName.text = clanName;
			Highlight.active = isOwn;
		}

		public void SetupStatistics(int attacksWon, int defencesWon, int cupsTotal, int power)
		{
			AttacksWon.text = attacksWon.ToString();
			DefencesWon.text = defencesWon.ToString();
			CupsTotal.text = cupsTotal.ToSpaceString();
			Power.text = power.ToSpaceString();
		}
	}
}
