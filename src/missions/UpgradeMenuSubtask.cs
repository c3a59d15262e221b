/*
 * Shows the entity upgrade button hint, and reports completable only when the UI check passes and
 * the selected entity has the building type read from _data.
 */
using System;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.userInterface;

namespace jalnemex.strategy.missions
{
	public class UpgradeMenuSubtask: Subtask
	{
		EntityType buildingType;
		string buttonId = "EntityUpgrade";

		public UpgradeMenuSubtask()
		{
		}

		public override void OnSetup()
		{
			string building = _data["building"].ToString();
			buildingType = (EntityType) Enum.Parse(typeof(EntityType), building);
			_stateUI = UserInterfaceStateType.EntityUpgrade;
		}

		public override void OnStart()
		{
			Context.HintService.Show(buttonId);
		}

		public override void OnEnd()
		{
			Context.HintService.Hide(buttonId);
		}

		public override bool CanComplete()
		{
			if (ValidUI())
			{
				int entityId = Context.EntityService.GetSelectedEntityID();
				var entity = Context.EntityService.GetInstance(entityId);
				if (entity != null && entity.Type == buildingType)
				{
					return true;
				}
			}
			return false;
		}
	}
}
