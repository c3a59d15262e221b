/*
 * Scores a single-player battle in stars from the share of buildings destroyed and whether the
 * headquarters still stands, then sets victory and the cup result on the shared battle model. The
 * star count, headquarters flag and star signal are updated only when the count differs from the
 * stored one, so a rerun with an unchanged score dispatches nothing.
 */
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.health;
using jalnemex.strategy.scene.battlesite;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.singlePlayerBattleSite
{
	public class UpdateBattleStarCountCommand : Command
	{
		[Inject] public EntityService EntityService { get; set; }
		[Inject] public EntityHealthService EntityHealthService { get; set; }
		[Inject] public BattleModel BattleModel { get; set; }
		[Inject] public BattleStarCountChangedSignal BattleStarCountChangedSignal { get; set; }

		public override void Execute()
		{
			int earnedStarsCount = 0;

			// Thresholds stack: at 0.6 destroyed the 0.3 and 0.5 checks pass for two stars, and
			// exactly 1 passes all four for four.
			if (BattleModel.DestroyedBuildingPercentage >= 0.3f) ++earnedStarsCount;
			if (BattleModel.DestroyedBuildingPercentage >= 0.5f) ++earnedStarsCount;
			if (BattleModel.DestroyedBuildingPercentage >= 0.75f) ++earnedStarsCount;
			if (BattleModel.DestroyedBuildingPercentage == 1) ++earnedStarsCount;

			var hqEntityId = EntityService.GetFirstEntityID(EntityType.Headquarters);
			var entityHealthService = EntityHealthService;
			// The headquarters counts as destroyed when the health service reports its building
			// instance as not alive.
			var headQuartersDestroyed = !entityHealthService.IsAlive(entityHealthService.GetInstance(GameEntity.Building(hqEntityId)));

			if (headQuartersDestroyed) ++earnedStarsCount;

			// Any single star counts as a victory, which earns the trophies at stake; a battle without
			// one costs the penalty.
			BattleModel.Victory = earnedStarsCount > 0;
			BattleModel.EarnedCups = BattleModel.Victory ? BattleModel.CupMaximum : BattleModel.CupPenalty;
			if (BattleModel.EarnedStars != earnedStarsCount)
			{
				BattleModel.EarnedStars = earnedStarsCount;
				BattleModel.HeadquartersDestroyed = headQuartersDestroyed;
				BattleStarCountChangedSignal.Dispatch(earnedStarsCount);
			}
		}
	}
}
