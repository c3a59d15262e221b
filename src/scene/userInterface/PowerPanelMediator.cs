/*
 * Connects PowerPanelView to the power services. On register it sets the starting power and gives
 * the view the service and the controller's pending display list. It then polls the view about
 * every 0.1 seconds so queued gains get shown.
 */
using DG.Tweening;
using jalnemex.strategy.power;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
	public class PowerPanelMediator : Mediator
	{
		[Inject] public PowerPanelView  View { get; set; }
		[Inject] public PowerService    PowerService { get; set; }
		[Inject] public PowerController PowerController { get; set; }
		[Inject] public ShowPowerPopupSignal ShowPowerPopupSignal { get; set; }

		protected float TimeNextUpdate;
		public    float StateUpdateDeltaTime = 0.1f;

		private void Update()
		{
			if (Time.time > TimeNextUpdate)
			{
				// For example, a poll at Time.time 3.05 sets the next poll for after 3.15.
				TimeNextUpdate = Time.time + StateUpdateDeltaTime;
				View.DisplayPopup();
			}
		}

		public override void OnRegister()
		{
			UpdatePower();
			View.PowerService = PowerService;
			View.PowerDataToDisplay = PowerController.DisplayPowerData;
		}

		public override void OnRemove()
		{
			View.PowerDataToDisplay = null;
		}

		public void UpdatePower()
		{
			View.SetPowerAmount(PowerService.GetTempPowerAmount());
		}
	}
}
