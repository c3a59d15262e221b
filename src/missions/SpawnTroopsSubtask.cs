/*
 * Drives a single-player battle step. It shows the troop hint, locks the camera, and counts
 * unit-load events until a target from the step data is reached. The target is capped at the
 * number of units at home across the battle unit types. The step stays valid only while the
 * selected battle level matches the configured one.
 */
using System;
using System.Linq;
using jalnemex.strategy.army;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.userInterface;
using LitJson;
using UnityEngine.UI;

namespace jalnemex.strategy.missions
{
	public class SpawnTroopsSubtask : Subtask
	{
		private string hintId = "BattleTroopHint";

		private int level;
		private int max;

		private int total;

		public override void OnSetup()
		{
			_stateUI = UserInterfaceStateType.SinglePlayerBattle;

			level = Int32.Parse(_data["level"].ToString());
			max = Int32.Parse(_data["max"].ToString());
		}

		public override void OnStart()
		{
			Context.UnitLoadSignal.AddListener(HandleUnitLoad);
			Context.HintService.Show(hintId);

			int remainingUnits = 0;

			var battleTroopTypes = Context.UnitService.GetBattleUnitTypes();

			foreach (EntityType battleTroopEntityType in battleTroopTypes)
			{
				var availableUnits = new System.Collections.Generic.List<UnitRuntimeData>();
				if (Context.UnitService.GetUnitsByType(battleTroopEntityType, availableUnits, UnitType.None))
				{
					remainingUnits += availableUnits.Count(x => x.UnitType == UnitType.PeacefulAtHome);
				}
			}

			// For example, max 10 with 6 peaceful-at-home units lowers the target to 6, so six
			// unit loads finish the step.
			if (max > remainingUnits)
			{
				max = remainingUnits;
			}

			Context.SetCameraLock.Dispatch(true);
		}

		public override void OnEnd()
		{
			Context.HintService.Hide(hintId);
			Context.SetCameraLock.Dispatch(false);

			Context.UnitLoadSignal.RemoveListener(HandleUnitLoad);
		}

		public override bool CanComplete()
		{
			if (ValidUI())
			{
				int selectedLevel = Context.SinglePlayerBattleService.GetSelectedLevelID();
				if (selectedLevel == level)
				{
					return true;
				}
			}

			return false;
		}

		private void HandleUnitLoad(int unitId)
		{
			// total counts loads since the object was created; OnSetup does not reset it.
			total++;

			if (total >= max)
			{
				OnDone();
			}
		}
	}
}
