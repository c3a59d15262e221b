/*
 * Hints a configured attack button and, once the button appears, attaches a click listener that
 * selects the configured level and loads the single-player battle. It never invokes the click
 * itself. OnEnd detaches the listener if one was added.
 */
using System;
using Assets.Scripts.serialization.universal;
using LitJson;
using UnityEngine.UI;
using Component = UnityEngine.Component;

namespace jalnemex.strategy.missions
{
	public class HintAttackSubtask : Subtask
	{
		private string buttonId;
		private int level;
		private Button attackButton;

		public override void OnSetup()
		{
			buttonId = Convert.ToString(_data["button"]);
			level = _data["level"].TryInt(0);
		}
		
		public override void OnStart()
		{
			Context.HintService.Show(buttonId);
			Context.HintService.Watch(buttonId, AutoClick);
		}
		
		public override void OnEnd()
		{
			Context.HintService.Hide(buttonId);
			Context.HintService.Unwatch(buttonId, AutoClick);
			if (attackButton != null)
			{
				attackButton.onClick.RemoveListener(HandleAttackClick);
				attackButton = null;
			}
		}
		
		private void AutoClick(Hintable hint)
		{
			Context.HintService.Unwatch(buttonId, AutoClick);
			attackButton = hint.GetComponent<Button>();
			// The button reference is kept so OnEnd can remove exactly this listener.
			attackButton.onClick.AddListener(HandleAttackClick);
		}

		private void HandleAttackClick()
		{
			Context.SelectLevelSignal.Dispatch(level);
			Context.LoadSinglePlayerBattleSiteSignal.Dispatch();
		}
	}
}
