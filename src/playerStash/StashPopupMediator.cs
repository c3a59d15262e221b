/*
 * Shows StashPopupView briefly each time ShowStashPopupSignal is dispatched, listening only
 * between OnRegister and OnRemove. HandleStashAnimation switches the Gold and Water effects on or
 * off, depending on whether StashService reports stashed items of that currency.
 */
using jalnemex.strategy.currency;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.playerStash
{
	public class StashPopupMediator : Mediator
	{
		[Inject] public StashPopupView View { get; set; }
		[Inject] public ShowStashPopupSignal ShowStashPopupSignal { get; set; }
		[Inject] public StashService StashService { get; set; }

		public override void OnRegister()
		{
			ShowStashPopupSignal.AddListener(HandleShowStashPopup);
		}

		public override void OnRemove()
		{
			ShowStashPopupSignal.RemoveListener(HandleShowStashPopup);
		}

		private void HandleShowStashPopup()
		{
			View.ShowPopupForAWhile();
		}

		private void HandleStashAnimation()
		{
			View.SetStashAnimationState(CurrencyType.Gold, StashService.HasStashedItems(CurrencyType.Gold));
			View.SetStashAnimationState(CurrencyType.Water, StashService.HasStashedItems(CurrencyType.Water));
		}
	}
}
