/*
 * Mediator for the builders-busy popup. On register it finds the builder contract with the least
 * time left, converts that contract's remaining seconds into a ruby price and shows it on the
 * free-builder button. The free-builder button dispatches SpeedupSmallestContractSignal and hides
 * the popup, and close only hides it. Get-more-builders opens the resource shop and activates the
 * builder special offer. View events and sound forwarding are attached on register and detached on
 * remove.
 */
using System;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    public class BuildersBusyMediator : Mediator
    {
        #region runtime data

        /// <summary>
        /// Seconds left on the contract found in OnRegister; only set when such a contract exists.
        /// </summary>
        private float timeInSeconds;

        #endregion

        #region service dependencies

        [Inject]
        public BuildersBusyView View { get; set; }

        [Inject]
        public TimeConversionSetModel TimeConversionSetModel { get; set; }

        [Inject]
        public jalnemex.strategy.currency.CurrencySetModel CurrencySetModel { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public jalnemex.strategy.entity.builder.SpeedupSmallestContractSignal SpeedupSmallestContractSignal { get; set; }

        [Inject]
        public jalnemex.strategy.services.ContractService ContractService { get; set; }

        [Inject]
        public jalnemex.strategy.sound.PlaySoundTypeSignal PlaySoundTypeSignal {get;set;}

        [Inject]
        public jalnemex.strategy.specialOffers.SpecialOffersService SpecialOffersService {get;set;}

        #endregion
        
        #region Register

        public override void OnRegister()
        {
            View.FreeBuilderButtonClicked += HandleFreeBuilderButtonClicked;
            View.CloseButtonClicked += HandleCloseButtonClicked;
            View.ButtonClicked += HandleSound;
            View.GetMoreBuilders.onClick.AddListener(HandleGetMoreBuilders);

            var contractWithLowestTimeLeft = ContractService.GetBuilderContractsWithLowestTimeLeft();
            // With no contract, the price and icon keep whatever the view already showed.
            if (contractWithLowestTimeLeft != null)
            {
                // Uses the local clock; an end time 90 seconds ahead gives 90, and a contract
                // already past its end time gives a negative value.
                this.timeInSeconds = (float)(contractWithLowestTimeLeft.EndTime - DateTime.Now).TotalSeconds;

                // The free-builder price is shown in rubies whatever the contract is.
                currency.CurrencyType currencytype = currency.CurrencyType.Ruby;
                // The rate comes from TimeConversionSetModel, and the price is fixed when the
                // popup opens; it does not count down while the popup stays open.
                int currencyAmount = this.TimeConversionSetModel.GetCurrencyAmountFromTimeInSeconds(this.timeInSeconds);

                View.SetFreeBuilderCurrency(this.CurrencySetModel.GetIcon(currencytype));
                View.SetFreeBuilderPrice(currencyAmount);
            }
        }
        
        public override void OnRemove()
        {
            View.FreeBuilderButtonClicked -= HandleFreeBuilderButtonClicked;
            View.CloseButtonClicked -= HandleCloseButtonClicked;
            View.ButtonClicked -= HandleSound;
            View.GetMoreBuilders.onClick.RemoveListener(HandleGetMoreBuilders);
        }

        #endregion

        #region callbacks

        private void HandleFreeBuilderButtonClicked()
        {
            // Requests the speedup of the contract with least time left, then hides the popup.
            SpeedupSmallestContractSignal.Dispatch();
            UIController.Hide (UserInterfaceStateType.BuildersBusy);
        }

        private void HandleCloseButtonClicked()
        {
            UIController.Hide(UserInterfaceStateType.BuildersBusy);
        }

        private void HandleSound(jalnemex.strategy.sound.UISoundType type)
        {
            this.PlaySoundTypeSignal.Dispatch(type);
        }
        
        #endregion

        private void HandleGetMoreBuilders()
        {
            // Opens the resource shop first, then activates the builder offer type.
            UIController.Show(UserInterfaceStateType.ShopResource);
            SpecialOffersService.ActivateType(specialOffers.SpecialOfferType.Builder);
        }
    }
}
