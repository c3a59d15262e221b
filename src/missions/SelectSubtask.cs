/*
 * Marks the first building of a configured type with an in-world hint and removes that hint on
 * end. The step stays valid, in the entity menu or its own UI state, only while no instance of
 * that type is selected. Selecting the building therefore makes CanComplete fail.
 */
using System;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.userInterface;
using LitJson;
using UnityEngine.UI;

namespace jalnemex.strategy.missions
{
	public class SelectSubtask : Subtask
	{
        #region Fields
		private EntityType _buildingType;
		private int _buildingId;
        #endregion

        #region Public functions
		public override void OnSetup()
		{
			string building = Convert.ToString(_data["building"]);
			_buildingType = (EntityType)Enum.Parse(typeof(EntityType), building);
		}
		
		public override void OnStart()
		{
			var models = Context.EntitySetModel.GetEntityViewModelsOfType(_buildingType);
			// The first view model of the type is the target.
			_buildingId = models[0].ID;

			Context.EntityAddHintSignal.Dispatch(_buildingId);
		}
		
		public override void OnEnd()
		{
			Context.EntityRemoveHintSignal.Dispatch(_buildingId);
		}
		
		public override bool ValidUI()
		{
			var states = Context.Missions.State;
			UserInterfaceStateType lastState = states[states.Count - 1];
			return lastState == _stateUI || lastState == UserInterfaceStateType.EntityMenu;
		}
		
		public override bool CanComplete()
		{
			if (ValidUI())
			{
				var selected = Context.EntityService.GetSelectedInstance();
				if (selected == null || selected.Type != _buildingType)
				{
					return true;
				}
			}

			return false;
		}
        #endregion
	}
}
