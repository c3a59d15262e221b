/*
 * Waits until the first building of a configured type reaches a target level, rechecking on each
 * upgrade signal.
 */
using System;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.missions
{
	public class WaitBuildingLevelSubtask: Subtask
	{
		public WaitBuildingLevelSubtask()
		{
		}

		int level;
		EntityType entityType;

		public override void OnSetup()
		{
			level = int.Parse(_data["level"].ToString());
			entityType = (EntityType) Enum.Parse(typeof(EntityType), _data["entity"].ToString());
		}

		public override void OnStart()
		{
			Context.EntityUpgradedSignal.AddListener(HandleEntityUpgraded);
		}

		public override void OnEnd()
		{
			Context.EntityUpgradedSignal.RemoveListener(HandleEntityUpgraded);
		}

		void HandleEntityUpgraded(int entityId)
		{
			var building = Context.EntityService.GetInstance(entityId);
			// Only upgrades of the configured building type trigger a recheck.
			if (building.Type == entityType && !CanComplete())
			{
				OnDone();
			}
		}

		public override bool CanComplete()
		{
			int buildingId = Context.EntityService.GetFirstEntityID(entityType);
			EntityMutableModel building = Context.EntityService.GetInstance(buildingId);
			// Level is compared as Level + 1. With target 3, Level 1 gives true and Level 2 gives
			// false, and false is the case in which HandleEntityUpgraded calls OnDone.
			return building.Level + 1 < level;
		}
	}
}
