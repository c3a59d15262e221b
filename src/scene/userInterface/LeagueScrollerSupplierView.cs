/*
 * Feeds leaderboard entries into a recycling list. Setup stores the top entries and the player's
 * index, sizes the scroller and restarts it, and the scroller then calls LoadItemHandler for each
 * row it fills or refills.
 */
using UnityEngine;

using strange.extensions.mediation.impl;

using jalnemex.strategy.league;

namespace jalnemex.strategy.scene.userInterface
{
	public class LeagueScrollerSupplierView : View
	{
		private LeagueTopEntry[] _entries;
		private int _playerIndex;

		public void Setup(LeagueModel model)
		{
			_entries = model.Top;
			_playerIndex = model.TopPlayerIndex;

			var scroller = base.GetComponent<ListContentScroller>();
			scroller.MaxItems = _entries.Length;
			scroller.LoadItemEvent += LoadItemHandler;
			scroller.Restart();
		}
		
		private void LoadItemHandler(GameObject child, int index)
		{
			var entry = _entries[index];
			var behaviour = child.GetComponent<LeaguePanel>();

			behaviour.SetupPlayer(entry.Name, entry.ClanName, index == _playerIndex);
			// The change is Rank minus RankPrev: Rank 5 with RankPrev 8 gives -3, which
			// LeaguePanel shows as 3 with the down arrow.
			behaviour.SetupRank(entry.Rank, entry.Rank - entry.RankPrev);
			behaviour.SetupStatistics(entry.AttacksWin, entry.DefencesWin, entry.Cups, entry.Power);
		}
	}
}
