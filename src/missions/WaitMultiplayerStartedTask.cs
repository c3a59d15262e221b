/*
 * A task that never reports itself completed. It finishes only through OnDone, when a battle
 * starts and the battle model marks it multiplayer.
 */
namespace jalnemex.strategy.missions
{
	public class WaitMultiplayerStartedTask: Task
	{
		public WaitMultiplayerStartedTask()
		{
		}

		public override void Setup()
		{
		}

		public override void Register()
		{
			Context.StartBattleSignal.AddListener(HandleStartBattle);
		}

		public override void Unregister()
		{
			Context.StartBattleSignal.RemoveListener(HandleStartBattle);
		}

		public override bool IsCompleted()
		{
			return false;
		}

		void HandleStartBattle()
		{
			if (Context.BattleModel.IsMultiplayerBattle)
			{
				OnDone(this);
			}
		}
	}
}
