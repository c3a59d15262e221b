/*
 * Waits in the entity menu until the selected entity matches the configured type. It highlights a
 * configured button and, in auto mode, clicks it once it appears. OnSetup reads "button" and
 * "entity" from the step data, OnStart shows the hint and OnEnd hides it. Completion is judged by
 * CanComplete, which the base class rechecks on tutorial state changes.
 */
using System;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.userInterface;
using LitJson;
using UnityEngine.UI;

namespace jalnemex.strategy.missions
{
	public class EntityMenuSubtask : Subtask
	{
		private string buttonId;
		private EntityType entityType;

		public override void OnSetup()
		{
			_stateUI = UserInterfaceStateType.EntityMenu;

			buttonId = Convert.ToString(_data["button"]);
			string entity = Convert.ToString(_data["entity"]);
			// Enum.Parse throws if the "entity" string names no EntityType member.
			entityType = (EntityType) Enum.Parse(typeof(EntityType), entity);
		}
		
		public override void OnStart()
		{
			Context.HintService.Show(buttonId);

			if (_auto)
			{
				Context.HintService.Watch(buttonId, AutoClick);
			}
		}
		
		public override void OnEnd()
		{
			Context.HintService.Hide(buttonId);
		}
		
		private void AutoClick(Hintable hint)
		{
			Context.HintService.Unwatch(buttonId, AutoClick);
			hint.GetComponent<Button>().onClick.Invoke();
		}

		public override bool ValidUI()
		{
			var states = Context.Missions.State;
			UserInterfaceStateType lastState = states[states.Count - 1];
			// TutorialHome is accepted as the current top UI state as well as the step's own
			// state.
			return lastState == _stateUI || lastState == UserInterfaceStateType.TutorialHome;
		}
		public override bool CanComplete()
		{
			if (ValidUI())
			{
				var selected = Context.EntityService.GetSelectedInstance();
				if (selected!=null && selected.Type == entityType)
				{
					return true;
				}
			}

			return false;
		}
	}
}
