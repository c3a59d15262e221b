/*
 * Waits until the single-player level after the configured one is unlocked, e.g. level 4 counts as
 * done once LastUnlockedLevelID is 5 or more. CanComplete returns true only while that is not yet
 * the case.
 */
using Assets.Scripts.serialization.universal;

namespace jalnemex.strategy.missions
{
	public class WaitLevelDoneSubtask : Subtask
	{
		public WaitLevelDoneSubtask()
		{
		}

		int level;

		public override void OnSetup()
		{
			level = _data["level"].TryInt(0);
		}

		public override void OnStart()
		{
			Context.SinglePlayerLevelUnlocked.AddListener(HandleSinglePlayerLevelUnlocked);
		}

		public override void OnEnd()
		{
			Context.SinglePlayerLevelUnlocked.RemoveListener(HandleSinglePlayerLevelUnlocked);
		}

		public override bool CanComplete()
		{
			if (LevelCompleted())
			{
				return false;
			}
			return true;
		}

		void HandleSinglePlayerLevelUnlocked(int levelId)
		{
			if (LevelCompleted())
			{
				OnDone();
			}
		}

		bool LevelCompleted()
		{
			return level + 1 <= Context.SinglePlayerBattleSetModel.LastUnlockedLevelID;
		}
	}
}
