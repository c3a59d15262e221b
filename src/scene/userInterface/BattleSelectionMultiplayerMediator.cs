/*
 * Mediator for the multiplayer battle tab. On register it prices the find-match button from the
 * match description for the current headquarters level, shows the trophy count and shows the
 * shield penalty while a shield is active. It keeps trophies up to date through
 * TrophiesChangedSignal. Clicking find match stores the chosen match description and hands a
 * Purchase carrying MatchPuchaseConfirmedSignal to the purchase controller. This mediator listens
 * to that signal and answers it by deselecting the selected entity and dispatching the attack
 * signal. The match button is disabled while the tutorial is active.
 */
using strange.extensions.mediation.impl;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.scene.userInterface
{
    public class BattleSelectionMultiplayerMediator : Mediator
    {
        #region service dependences
        
        [Inject]
        public BattleSelectionMultiplayerView View { get; set; }

        [Inject]
        public PlayerAttackSignal PlayerAttackSignal { get; set; }
        
		[Inject]
		public UIControllerNew UIController {get;set;}

        [Inject]
        public jalnemex.strategy.shield.ShieldSetModel ShieldSetModel { get; set; }

        [Inject]
        public jalnemex.strategy.player.PlayerModel PlayerModel { get; set; }

        [Inject]
        public jalnemex.strategy.league.TrophiesChangedSignal TrophiesChangedSignal { get; set; }

         [Inject]
        public jalnemex.strategy.multiplayer.MatchMakingModel MatchMakingModel { get; set; }

        [Inject]
        public jalnemex.strategy.entity.EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public currency.CurrencySetModel CurrencySetModel { get; set; }

        [Inject]
        public currency.CostService CostService { get; set; }

        [Inject]
        public jalnemex.strategy.missions.Tutorial Tutorial {get;set;}

        [Inject]
        public jalnemex.strategy.purchases.controller.PurchaseController PurchaseController {get;set;}

        [Inject]
        public jalnemex.strategy.purchases.controller.MatchPuchaseConfirmedSignal MatchPuchaseConfirmedSignal {get;set;}

        [Inject]
        public jalnemex.strategy.entity.DeselectSelectedEntitySignal DeselectSelectedEntitySignal {get;set;}
        
        #endregion
        
        #region Register

        public override void OnRegister()
        {
            // The headquarters level selects the match description, so price and currency follow
            // base progression; HandleFindMatch repeats the same lookup at click time.
            var hqVariation = this.EntitySetModel.GetEntityInstanceLevel(EntityType.Headquarters) ;
            var matchDescription = MatchMakingModel.GetMatchDescription(hqVariation);
            // The displayed amount is the reduced cost from CostService, the same amount
            // HandleFindMatch puts into the purchase.
            View.SetFindMatchCost(CostService.GetReducedMatchmakingCost(matchDescription.Price),
                                  CurrencySetModel.GetIcon(matchDescription.CurrencyType));

            // Called once directly so the trophy count is correct before the first
            // TrophiesChangedSignal arrives.
            this.HandleUpdateLeague();
            TrophiesChangedSignal.AddListener(HandleUpdateLeague);
            MatchPuchaseConfirmedSignal.AddListener(HandleMatchPuchaseConfirmedSignal);

            View.FindMatchButton.onClick.AddListener(HandleFindMatch);
            View.ShieldInfoButton.onClick.AddListener(HandleShieldInfo);            

            jalnemex.strategy.shield.ShieldMutableModel shield = ShieldSetModel.ShieldInstance;
            // Stays 0 when there is no shield or no penalty description for its state, so the
            // label then reads "-0h".
            float penaltyValue = 0f;

            if (shield != null) {
                var shieldPenaltyDescription = ShieldSetModel.GetShieldPenaltyDescriptionByState (shield.ShieldStateType);
                if (shieldPenaltyDescription != null) {
                    // The penalty depends on the shield's attack count and is formatted below as
                    // hours; for example, 2.5 gives "-2.5h".
                    penaltyValue = shieldPenaltyDescription.GetPenaltyValue (shield.AttackCount);
                }
            }

            // Uses the same shield as the guarded block above; with no shield the cost stays
            // hidden.
            View.ShowShieldCost(shield != null && shield.ShieldStateType == jalnemex.strategy.shield.ShieldStateType.Shield);
            View.SetShieldCost(string.Format("-{0}h", penaltyValue));

            // While the tutorial is active the disabled variant is shown, and HandleFindMatch
            // returns early because it reads this same state back from the view.
            View.SetFindMatchEnabled (!Tutorial.Active);
        }

        public override void OnRemove()
        {
            TrophiesChangedSignal.RemoveListener(HandleUpdateLeague);
            View.FindMatchButton.onClick.RemoveListener(HandleFindMatch);
            View.ShieldInfoButton.onClick.RemoveListener(HandleShieldInfo);
            MatchPuchaseConfirmedSignal.RemoveListener(HandleMatchPuchaseConfirmedSignal);
        }
        #endregion

        #region callbacks

        private void HandleUpdateLeague()
        {
            // Reads trophies directly from the player's league, because the signal carries no
            // value.
            View.SetTrophiesCount(PlayerModel.League.Trophies);
        }
		
        private void HandleMatchPuchaseConfirmedSignal()
        {
            // The selection is cleared first, then the attack signal is sent.
            this.DeselectSelectedEntitySignal.Dispatch();
            this.PlayerAttackSignal.Dispatch();
        }

        #endregion

        #region local methods
		
        private void HandleShieldInfo()
        {
            UIController.Show(UserInterfaceStateType.ShieldActive);
        }

        private void HandleFindMatch()
        {
            // The view's enabled object decides whether matchmaking may start, so the tutorial
            // lock set in OnRegister blocks clicks here.
            if (View.FindMatchEnabled() == false) {
                return;
            }
            
            // Recomputed at click time rather than reused from OnRegister, so a headquarters level
            // change since the screen opened picks the matching description.
            var hqVariation = this.EntitySetModel.GetEntityInstanceLevel(EntityType.Headquarters);
            var matchDescription = MatchMakingModel.GetMatchDescription(hqVariation);

            Purchase purchase = new Purchase(matchDescription.CurrencyType, 
                                             CostService.GetReducedMatchmakingCost(matchDescription.Price), 
                                             MatchPuchaseConfirmedSignal);

            // Set before Purchase is called, so it is already in place when the confirmation
            // signal can fire.
            MatchMakingModel.CurrentMatchDescriptions = matchDescription;
            PurchaseController.Purchase(purchase);
        }
        #endregion
    }
}
