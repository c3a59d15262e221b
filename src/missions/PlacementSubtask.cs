/*
 * Runs the placement of one or more buildings of a configured type. It can move the selected
 * entity to preset coordinates, waits for the confirm and cancel buttons to appear, and counts
 * confirmed purchases of that type until the target is reached. In auto mode the confirm button is
 * clicked as soon as it appears; otherwise it is hinted with a counter. Cancel invokes
 * OnCheckNext.
 */
using System;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.userInterface;
using LitJson;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;
using Component = UnityEngine.Component;

namespace jalnemex.strategy.missions
{
	public class PlacementSubtask : Subtask
	{
		#region Fields
		private EntityType buildingType;
		private int x = -1;
		private int y = -1;
		private Hintable buttonHint;
		private Hintable buttonCancelHint;
		private int count;
		private bool ignoreOne;
		#endregion
		
		#region Constants
		private const string buttonId = "PlacementConfirm";
		private const string buttonCancelId = "PlacementCancel";
		#endregion
		
		#region Public functions
		public override void OnSetup()
		{
			string building = Convert.ToString(_data["building"]);
			buildingType = (EntityType)Enum.Parse(typeof(EntityType), building);
			// For walls, the first time the count is reached is ignored once; see EnoughBuildings.
			ignoreOne = buildingType == EntityType.Wall ? true : false;

			// The "count", "x" and "y" keys are optional. Without them the step needs one building
			// and has no preset position (-1).
			if (_data.Keys.Contains("count"))
			{
				count = int.Parse(_data["count"].ToString());
			}
			else
			{
				count = 1;
			}

			if (_data.Keys.Contains("x"))
			{
				x = int.Parse(_data["x"].ToString());
			}
			else
			{
				x = -1;
			}

			if (_data.Keys.Contains("y"))
			{
				y = int.Parse(_data["y"].ToString());
			}
			else
			{
				y = -1;
			}
		}

		public override void OnPreStart()
		{
			// The entity moves only when both coordinates were given; -1 on either axis means no
			// preset.
			if (x !=-1 && y!=-1)
			{
				Context.MoveSelectedEntitySignal.Dispatch(new Vector2(x, y));
			}
		}

		public override void OnStart()
		{
			Context.EntityPurchaseConfirmedSignal.AddListener(HandlePurchase);

			Context.HintService.Watch(buttonId, ContinueStart);
			Context.HintService.Watch(buttonCancelId, HandleCancelButtonHint);
		}

		private void ContinueStart(Hintable hint)
		{
			Context.HintService.Unwatch(buttonId, ContinueStart);
			buttonHint = hint;

			if (_auto)
				buttonHint.GetComponent<Button>().onClick.Invoke();
			else
			{
				Context.HintService.Show(hint.HintId);
				if (count > 1)
				{
					var instanceCount = Context.EntitySetModel.GetEntityInstanceCount(buildingType);
					// Shows progress before the next purchase. For example, 3 existing instances
					// with count 5 pass 2 and 5 to the counter.
					buttonHint.UpdateCounter(instanceCount - 1, count);
				}
			}
		}

		private void HandleCancelButtonHint(Hintable hint)
		{
			Context.HintService.Unwatch(buttonCancelId, HandleCancelButtonHint);
			buttonCancelHint = hint;
			buttonCancelHint.GetComponent<Button>().onClick.AddListener(HandleCancel);
		}
		
		public override void OnEnd()
		{
			Context.DeselectSelectedEntitySignal.Dispatch();
			Context.EntityPurchaseConfirmedSignal.RemoveListener(HandlePurchase);

			// Skipped if the cancel button never appeared, since buttonCancelHint is still null.
			if (buttonCancelHint != null)
				buttonCancelHint.GetComponent<Button>().onClick.RemoveListener(HandleCancel);
			
			Context.HintService.Hide(buttonId);
		}
		
		public override bool CanComplete()
		{
			if (ValidUI())
			{
				// BuildingWalls makes the check pass whatever the UI state or the selection.
				if (Context.PurchaseModel.BuildingWalls)
					return true;

				var selected = Context.EntityService.GetSelectedInstance();
				if (selected != null && selected.Type == buildingType)
				{
					return true;
				}
			}
			else
			{
				if (Context.PurchaseModel.BuildingWalls)
					return true;
			}

			return false;
		}
		#endregion

		#region Private functions
		private bool EnoughBuildings()
		{
			int instanceCount = Context.EntitySetModel.GetEntityInstanceCount(buildingType);
			// Trace with count 3 and 3 instances: the method returns true, except on the first
			// such check for a wall, where ignoreOne is cleared and false is returned, so one more
			// purchase is needed.
			buttonHint.UpdateCounter(instanceCount, count);
			if (instanceCount >= count)
			{
				if (ignoreOne)
				{
					ignoreOne = false;
					return false;
				}
				return true;
			}
			return false;
		}

		private void HandlePurchase(int entityId)
		{
			var entity = Context.EntityService.GetInstance(entityId);
			// Purchases of other entity types are ignored.
			if (entity.Type != buildingType)
				return;

			if (EnoughBuildings())
			{
				OnDone();
			}
		}

		private void HandleCancel()
		{
			OnCheckNext();
		}
		#endregion
	}
}
