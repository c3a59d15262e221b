/*
 * Points at a button named in the step data. In auto mode it waits for the button and clicks it
 * once; otherwise it only shows the hint. OnEnd undoes whichever of the two OnStart did, chosen by
 * the same flag.
 */
using System;
using LitJson;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Component = UnityEngine.Component;
using Enum = System.Enum;
using Object = System.Object;

namespace jalnemex.strategy.missions
{
	public class HintSubtask : Subtask
	{
		private string buttonId;

		public override void OnSetup()
		{
			buttonId = Convert.ToString(_data["button"]);
		}
		
		public override void OnStart()
		{
			if (_auto)
			{
				Context.HintService.Watch(buttonId, AutoClick);
			}
			else
			{
				Context.HintService.Show(buttonId);
			}
		}
		
		public override void OnEnd()
		{
			if (_auto)
				Context.HintService.Unwatch(buttonId, AutoClick);
			else
				Context.HintService.Hide(buttonId);
		}
		
		private void AutoClick(Hintable hint)
		{
			Context.HintService.Unwatch(buttonId, AutoClick);
			hint.GetComponent<Button>().onClick.Invoke();
		}
	}
}
