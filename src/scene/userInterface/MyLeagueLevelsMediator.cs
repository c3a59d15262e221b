/*
 * Builds one summary per league from the league repository and passes them to the levels view.
 * They travel in a pooled list that is freed right after SetupLeagues, so the view must not keep
 * the list.
 */
using strange.extensions.mediation.impl;

using jalnemex.core.pools;
using jalnemex.strategy.player;
using jalnemex.strategy.league;
using jalnemex.core.repositories;

namespace jalnemex.strategy.scene.userInterface
{
	public class MyLeagueLevelsMediator : Mediator
	{
		private const int DIVISION_COUNT = 3;

		[Inject]
		public MyLeagueLevelsView View { get; set; }
		[Inject]
		public PlayerModel PlayerModel { get; set; }
		[Inject]
		public IComponentRepository<LeagueImmutableInfo, LeagueAddress> LeagueImmutableInfos { get; set; }

		public override void OnRegister()
		{
			var tempDatas = ListPool<MyLeagueLevelsView.LeagueData>.Allocate();

			// Takes every third entry starting at 1: with 9 entries that is indices 1, 4 and 7.
			for (var i = 1; i < LeagueImmutableInfos.Count(); i += DIVISION_COUNT)
			{
				var c = LeagueImmutableInfos[i];

				var data = new MyLeagueLevelsView.LeagueData();
				data.Name = c.Name;
				data.TrophiesRequired = c.Trophies;
				data.IconPath = c.IconPath;
				// Every row gets the same value: a current division of 1 gives 3 - 1 = 2.
				data.DivisionActive = DIVISION_COUNT - PlayerModel.League.Current.Division;
				data.Active = (c.Address.Type == PlayerModel.League.Current.Type);

				tempDatas.Add(data);
			}

			View.SetupLeagues(tempDatas);

			ListPool<MyLeagueLevelsView.LeagueData>.Free(ref tempDatas);
		}
	}
}
