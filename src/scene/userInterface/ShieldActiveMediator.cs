/*
 * Drives the warning popup about attacking while a shield is active. On registration it wires the
 * view's buttons and sound event and, if a shield exists, writes what attacking would cost that
 * shield. Close, Background and Cancel only hide the popup, while OK hides it and starts a
 * matchmaking purchase that reports back through MatchPuchaseConfirmedSignal. OnRemove undoes each
 * subscription made in OnRegister.
 */
using strange.extensions.mediation.impl;
using jalnemex.strategy.localization;
using jalnemex.strategy.currency;
using jalnemex.strategy.shield;
using jalnemex.strategy.sound;
using jalnemex.strategy.multiplayer;
using jalnemex.strategy.purchases.controller;
using System;

namespace jalnemex.strategy.scene.userInterface
{
    public class ShieldActiveMediator : Mediator
	{
        [Inject]
		public ShieldActiveView View{ get; set;}

		[Inject]
		public UIControllerNew UIController{ get; set;}

		[Inject]
		public PlayerAttackSignal PlayerAttackSignal{ get; set;}

        [Inject]
        public PlaySoundTypeSignal PlaySoundTypeSignal{ get; set;}

        [Inject]
        public ShieldSetModel ShieldSetModel { get; set;}

        [Inject]
        public MatchMakingModel MatchMakingModel { get; set; }

        [Inject]
        public CostService CostService { get; set; }

        [Inject]
        public PurchaseController PurchaseController { get; set; }


        [Inject]
        public MatchPuchaseConfirmedSignal MatchPuchaseConfirmedSignal { get; set; }

        public override void OnRegister()
		{
			// A click on the background is handled the same way as the close button.
			View.CloseButton.onClick.AddListener(HandleCloseClick);
            View.BackgroundButton.onClick.AddListener(HandleCloseClick);
            View.CancelButton.onClick.AddListener(HandleCancelClick);
			View.OkButton.onClick.AddListener(HandleOkClick);
            View.ButtonClicked += HandleSound;

            var shield = ShieldSetModel.ShieldInstance;
            if (shield != null)
            {
                var penaltyModel = ShieldSetModel.GetShieldPenaltyDescriptionByState(shield.ShieldStateType);
                // The penalty in hours depends on how many attacks this shield has already
                // counted. For example, a penalty of 4 with 10 hours left gives the reduce-by-4h
                // text, while a penalty of 4 with 3 hours left switches to the disable message
                // below.
                float penalty = penaltyModel.GetPenaltyValue(shield.AttackCount);
                string text = String.Format("Attacking will reduce your shield by {0}h!", penalty);
                if (penalty >= shield.TimeLeft.TotalHours)
                    text = "Attacking will disable your shield!";
                View.SetDescription(text);
            }
            
        }

        public override void OnRemove()
		{		
			View.CloseButton.onClick.RemoveListener(HandleCloseClick);
            View.BackgroundButton.onClick.RemoveListener(HandleCloseClick); 
            View.CancelButton.onClick.RemoveListener(HandleCancelClick);
			View.OkButton.onClick.RemoveListener(HandleOkClick);
            View.ButtonClicked -= HandleSound;
        }

		private void HandleCloseClick()
		{
			UIController.Hide(UserInterfaceStateType.ShieldActive);
        }
		
		private void HandleCancelClick()
		{
            UIController.Hide (UserInterfaceStateType.ShieldActive);
		}	

		private void HandleOkClick()
		{
			var match = MatchMakingModel.CurrentMatchDescriptions;
			// The price charged is the current match's price after the cost service's reduction,
			// in the match's own currency.
			var purchase = new Purchase(match.CurrencyType, CostService.GetReducedMatchmakingCost(match.Price), MatchPuchaseConfirmedSignal);

			UIController.Hide(UserInterfaceStateType.ShieldActive);
			PurchaseController.Purchase(purchase);
		}	

        private void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }
	}
}
