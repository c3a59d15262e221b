/*
 * Leads the player through the VIP subscription window. Without an active status it hints the
 * subscription button and sets NeedState.FreeVipSubscription; once the status turns active, it
 * switches to the close-button hint and clears the flag. If the status is already active, it only
 * hints the close button. The class itself never calls OnDone.
 */
using jalnemex.strategy.scene.userInterface;
using LitJson;
using UnityEngine.UI;
using Component = UnityEngine.Component;
using Object = System.Object;

namespace jalnemex.strategy.missions
{
	public class HintVipSubscriptionSubtask : Subtask
	{
		#region Constants
		private const string buttonId = "Subscription_0";
		private const string closeButtonId = "CloseVipSubscription";
		#endregion

		#region Public functions
		public override void OnSetup()
		{
			_stateUI = UserInterfaceStateType.VipSubscriptionPurchase;
		}
		
		public override void OnStart()
		{
			if (!Context.VipStatusModel.Active)
			{
				Context.HintService.Show(buttonId);
				Context.VipSubscriptionStateChangedSignal.AddListener(HandleSubscriptionAdded);
				Context.Quests.NeedState.FreeVipSubscription = true;
			}
			else
			{
				Context.HintService.Show(closeButtonId);
			}
		}
		
		public override void OnEnd()
		{
			Context.HintService.Hide(buttonId);
			Context.HintService.Hide(closeButtonId);
			Context.VipSubscriptionStateChangedSignal.RemoveListener(HandleSubscriptionAdded);
		}

		private void HandleSubscriptionAdded()
		{
			if (Context.VipStatusModel.Active)
			{
				Context.HintService.Hide(buttonId);
				Context.HintService.Show(closeButtonId);

				Context.Quests.NeedState.FreeVipSubscription = false;
			}
		}
		#endregion
	}
}
