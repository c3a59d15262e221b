/*
 * Writes a finished battle's results into the selected instance. It refreshes the remaining loot
 * from EntityLootService and keeps the best star count. On victory it also unlocks the next id and
 * any extra levels, then dispatches SinglePlayerLevelUnlocked once with the last id unlocked.
 */
using strange.extensions.command.impl;
using jalnemex.strategy.entity.loot;
using jalnemex.strategy.scene.battlesite;
using System.Collections.Generic;

namespace jalnemex.strategy.scene.singlePlayerBattleSite
{
	public class UpdateSinglePlayerBattleSetModelCommand : Command
	{
		[Inject]
		public SinglePlayerBattleSetModel SinglePlayerBattleSetModel { get; set; }

		[Inject]
		public SinglePlayerBattleService SinglePlayerBattleService { get; set; }

		[Inject]
		public EntityLootService EntityLootService { get; set; }

		[Inject]
		public BattleModel BattleModel { get; set; }

		[Inject]
		public SinglePlayerLevelUnlocked SinglePlayerLevelUnlocked { get; set; }

		public override void Execute()
		{
			// A selected instance must exist, because GetSelectedInstance returns null otherwise
			// and the loop below would throw.
			BattleMutableModel selectedBattle = SinglePlayerBattleService.GetSelectedInstance();

			for (int i = 0; i < selectedBattle.AvailableEntityLoot.Length; i++)
			{
				BattleEntityLootEntry lootEntry = selectedBattle.AvailableEntityLoot[i];
				// Amounts are overwritten in place in the instance's array, keeping each entry's
				// id and type.
				selectedBattle.AvailableEntityLoot[i].amount = EntityLootService.GetEntityRemainingLoot(lootEntry.id, lootEntry.type);
			}

			// Only improvements are stored: a stored 3 with 2 earned this time stays 3.
			if (BattleModel.EarnedStars > selectedBattle.StarsEarned)
			{
				selectedBattle.StarsEarned = BattleModel.EarnedStars;
			}

			if (BattleModel.Victory)
			{
				// -1 means nothing new was unlocked. When the next level and an extra level both
				// unlock, the extra level's id wins, e.g. winning 6 unlocks 7 and 8 and dispatches
				// 8.
				int unlockedLevelID = -1;
				BattleMutableModel nextInstnace = SinglePlayerBattleService.GetNextInstance(SinglePlayerBattleService.GetSelectedLevelID());
				if (nextInstnace != null && nextInstnace.Locked)
				{
					nextInstnace.Locked = false;
					SinglePlayerBattleSetModel.LastUnlockedLevelID = nextInstnace.ID;
					unlockedLevelID = nextInstnace.ID;
				}

				List<int> unlockLevels = SinglePlayerBattleService.GetUnlockLevels(SinglePlayerBattleService.GetSelectedLevelID());
				if (unlockLevels != null)
				{
					for (int i = 0; i < unlockLevels.Count; i++)
					{
						var additionalLevelID = unlockLevels[i];
						BattleMutableModel additionalInstnace = SinglePlayerBattleService.GetInstance(additionalLevelID);
						// Levels that are already unlocked are skipped, so replaying a won level
						// neither dispatches again nor moves LastUnlockedLevelID.
						if (additionalInstnace != null && additionalInstnace.Locked)
						{
							additionalInstnace.Locked = false;
							unlockedLevelID = additionalInstnace.ID;
							SinglePlayerBattleSetModel.LastUnlockedLevelID = additionalInstnace.ID;
						}
					}
				}

				if (unlockedLevelID != -1)
				{
					SinglePlayerLevelUnlocked.Dispatch(unlockedLevelID);
				}
			}
		}
	}
}
