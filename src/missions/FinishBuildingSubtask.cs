/*
 * Guides the player to finish a building of a configured type. It selects the newest building of
 * that type, hints the finish-now menu button, and stays valid while a building of that type is
 * under construction or one is selected. The selection handlers hide the in-world hint on the
 * target while it is selected and restore it when it is deselected. OnEnd unsubscribes both
 * handlers and removes that entity hint.
 */
using System;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.userInterface;
using LitJson;
using UnityEngine.UI;
using Component = UnityEngine.Component;
using Object = System.Object;

namespace jalnemex.strategy.missions
{
	public class FinishBuildingSubtask : Subtask
	{
		#region Fields
		private EntityType _buildingType;
		private int _entityId;
		private const string _buttonId = "MenuFinishNow";
		#endregion

		#region Public functions
		public override void OnSetup()
		{
			string building = Convert.ToString(_data["building"]);
			_buildingType = (EntityType)Enum.Parse(typeof(EntityType), building);
		}
		
		/// <summary>
		/// Runs before UpdateStart, so the button hint is in place even while dialogs delay
		/// OnStart.
		/// </summary>
		public override void OnPreStart()
		{
			Context.HintService.Show(_buttonId);

			if (_auto)
			{
				Context.HintService.Watch(_buttonId, AutoClick);
			}
		}

		public override void OnStart()
		{
			var models = Context.EntitySetModel.GetEntityViewModelsOfType(_buildingType);
			// The last view model of the type is taken as the target entity.
			EntityMutableModel model = models[models.Count - 1];
			_entityId = model.ID;

			// The entity is selected before the listeners are added, so this dispatch does not
			// reach HandleSelectEntity.
			Context.SelectEntitySignal.Dispatch(_entityId);

			Context.SelectEntitySignal.AddListener(HandleSelectEntity);
			Context.DeselectEntitySignal.AddListener(HandleDeselectEntity);
		}
		
		public override void OnEnd()
		{
			Context.HintService.Hide(_buttonId);

			Context.SelectEntitySignal.RemoveListener(HandleSelectEntity);
			Context.DeselectEntitySignal.RemoveListener(HandleDeselectEntity);

			Context.EntityRemoveHintSignal.Dispatch(_entityId);
		}
		
		public override bool CanComplete()
		{
			if (ValidUI())
			{
				// Either an instance of this type still in the Building state or a selected
				// instance of the type keeps the step valid.
				int count = Context.EntitySetModel.GetEntityInstanceCountByTypeAndState(_buildingType, EntityStateType.Building);
				if (count > 0)
				{ 
					return true;
				}
				
				var selected = Context.EntityService.GetSelectedInstance();
				if (selected!=null && selected.Type == _buildingType)
				{
					return true;
				}
			}
			
			return false;
		}
		
		public override bool ValidUI()
		{
			var states = Context.Missions.State;
			UserInterfaceStateType lastState = states[states.Count - 1];
			return lastState == _stateUI || lastState == UserInterfaceStateType.EntityMenu;
		}
		#endregion
		
		#region Private functions
		private void AutoClick(Hintable hint)
		{
			Context.HintService.Unwatch(_buttonId, AutoClick);
			hint.GetComponent<Button>().onClick.Invoke();
		}
		#endregion

		#region Signal handlers
		private void HandleSelectEntity(int entityId)
		{
			if (entityId == _entityId)
			{
				Context.EntityRemoveHintSignal.Dispatch(entityId);
			}
		}

		private void HandleDeselectEntity(int entityId)
		{
			if (entityId == _entityId)
			{
				Context.EntityAddHintSignal.Dispatch(entityId);
			}
		}
		#endregion
	}
}
