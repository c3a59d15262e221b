/*
 * Steers the player to upgrade the first building of a configured type. OnStart selects that
 * building if it is not already selected and shows the finish-now button hint. It then toggles the
 * building's own hint as it is selected or deselected. Completion needs the entity menu or upgrade
 * UI state and at least one building of that type in the Upgrading state.
 */
using System;
using System.Collections.Generic;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.missions
{
	public class UpgradeSubtask: Subtask
	{
		EntityType buildingType;
		int buildingId;
		const string buttonId = "MenuFinishNow";

		public UpgradeSubtask()
		{
		}

		public override void OnSetup()
		{
			string building = _data["building"].ToString();
			buildingType = (EntityType) Enum.Parse(typeof(EntityType), building);
		}

		public override void OnStart()
		{
			List<EntityMutableModel> entities = Context.EntitySetModel.GetEntityViewModelsOfType(buildingType);
			// Requires at least one building of buildingType; an empty list throws here.
			EntityMutableModel building = entities[0];
			buildingId = building.ID;
			var selectedId = Context.EntityService.GetSelectedEntityID();
			if (selectedId != buildingId)
			{
				Context.SelectEntitySignal.Dispatch(buildingId);
			}

			Context.HintService.Show(buttonId);
			Context.SelectEntitySignal.AddListener(HandleSelectEntity);
			Context.DeselectEntitySignal.AddListener(HandleDeselectEntity);
		}

		public override void OnEnd()
		{
			Context.HintService.Hide(buttonId);
			Context.SelectEntitySignal.RemoveListener(HandleSelectEntity);
			Context.DeselectEntitySignal.RemoveListener(HandleDeselectEntity);
		}

		public override bool CanComplete()
		{
			if (ValidUI())
			{
				int count = Context.EntitySetModel.GetEntityInstanceCountByTypeAndState(buildingType, EntityStateType.Upgrading);
				if (count > 0)
				{
					return true;
				}
			}
			return false;
		}

		public override bool ValidUI()
		{
			// Reads the last entry of the mission UI state list, so that list must not be empty.
			var state = Context.Missions.State[Context.Missions.State.Count - 1];
			return state == _stateUI || state == scene.userInterface.UserInterfaceStateType.EntityMenu;
		}

		void HandleSelectEntity(int entityId)
		{
			if (entityId == buildingId)
			{
				Context.EntityRemoveHintSignal.Dispatch(buildingId);
			}
		}

		void HandleDeselectEntity(int entityId)
		{
			if (entityId == buildingId)
			{
				Context.EntityAddHintSignal.Dispatch(buildingId);
			}
		}
	}
}
