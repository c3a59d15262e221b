/*
 * Waits for the headquarters to reach a target level, then highlights a configured button while
 * the home screen is expected. OnPreStart activates the subtask at once if the level is already
 * reached. Otherwise the upgrade listener activates it later and calls UpdateStart. That listener
 * stays hooked from OnPreStart until OnEnd.
 */
using System;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.missions
{
	public class WaitHqLevelSubtask: Subtask
	{
		int level;
		string buttonId;
		Hintable hint;

		public WaitHqLevelSubtask()
		{
		}

		public override void OnSetup()
		{
			_stateUI = UserInterfaceStateType.Home;
			level = int.Parse(_data["level"].ToString());
			buttonId = _data["button"].ToString();
		}

		public override void OnPreStart()
		{
			// Dialogs show only on the first run, because OnStart sets this cache flag and later
			// runs see it and suppress them.
			if (Context.Quests.Cache.AttackTutorialDialogShowed)
			{
				_showDialogs = false;
			}
			Context.EntityUpgradedSignal.AddListener(HandleEntityUpgraded);
			int buildingId = Context.EntityService.GetFirstEntityID(EntityType.Headquarters);
			EntityMutableModel building = Context.EntityService.GetInstance(buildingId);
			// E.g. target 3 is met at Level 2.
			Active = building.Level + 1 >= level;
		}

		public override void OnStart()
		{
			int buildingId = Context.EntityService.GetFirstEntityID(EntityType.Headquarters);
			EntityMutableModel building = Context.EntityService.GetInstance(buildingId);
			if (building.Level + 1 >= level)
			{
				Context.HintService.Show(buttonId);
			}
			Context.Quests.Cache.AttackTutorialDialogShowed = true;
		}

		public override void OnEnd()
		{
			Context.EntityUpgradedSignal.RemoveListener(HandleEntityUpgraded);
			Context.HintService.Hide(buttonId);
		}

		void HandleEntityUpgraded(int entityId)
		{
			var building = Context.EntityService.GetInstance(entityId);
			if (building.Type == EntityType.Headquarters && building.Level + 1 >= level)
			{
				Active = true;
				UpdateStart();
			}
		}

		public override bool CanComplete()
		{
			return ValidUI();
		}
	}
}
