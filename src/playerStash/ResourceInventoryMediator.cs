/*
 * Feeds the stash inventory panel. On registration it hooks the view's events and the global
 * update and animation signals, fills the view once, and rebuilds the list whenever the view or
 * UpdateStashInventorySignal asks. Each rebuild merges the configured stash offers for the
 * currency held in Selection with the player's custom packs of that currency, sorts them by value
 * and passes them to the view. Buy clicks go through a confirmation popup, while activate clicks
 * go straight to StashController.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalnemex.core.pools;
using jalnemex.strategy.currency;
using jalnemex.strategy.localization;
using jalnemex.strategy.playerStash.controller;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.sound;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.playerStash
{
    public class ResourceInventoryMediator : Mediator
    {
        [Inject]
        public ResourceInventoryView View { get; set; }

        [Inject]
        public StashService StashService { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

        [Inject]
        public StashController StashController { get; set; }

        [Inject]
        public UpdateStashInventorySignal UpdateStashInventorySignal { get; set; }

        [Inject]
        public LocalizationModel LocalizationModel { get; set; }

        [Inject]
        public Selection Selection { get; set; }

        [Inject]
        public RequestConfirmationPopupSignal RequestConfirmationPopupSignal { get; set; }

        [Inject]
        public AnimateStashCurrencySignal AnimateStashCurrencySignal { get; set; }

        private bool animate;

        /// <summary>
        /// Fills the view immediately, so it shows data before any update signal fires.
        /// </summary>
        public override void OnRegister()
        {
            // View
            View.OnUpdate += UpdateViewData;
            View.BuyClicked += OnBuyClicked;
            View.ActivateClicked += OnActivateClicked;

            UpdateViewData();
            
            UpdateStashInventorySignal.AddListener(UpdateViewData);
            AnimateStashCurrencySignal.AddListener(HandleAnimateCurrency);
        }

        /// <summary>
        /// Detaches every handler added in OnRegister, so a removed view no longer receives updates
        /// or animation requests.
        /// </summary>
        public override void OnRemove()
        {
            UpdateStashInventorySignal.RemoveListener(UpdateViewData);
            AnimateStashCurrencySignal.RemoveListener(HandleAnimateCurrency);
            
            // View
            View.OnUpdate -= UpdateViewData;
            View.BuyClicked -= OnBuyClicked;
            View.ActivateClicked -= OnActivateClicked;
        }

        /// <summary>
        /// Configured offers are listed even when the player owns none (Count 0), while custom
        /// packs appear only if their amount is nonzero, as the service filters them.
        /// </summary>
        public void UpdateViewData()
        {
            CurrencyType currencyType = Selection.SelectedStashCurrency;
            
            var inventoryData = ListPool<StashItemData>.Allocate();
            List<StashImmutableModel> descriptions = StashService.GetStashDescriptionsByCurrency(currencyType);
            List<StashItem> list = StashService.GetCustomStashItemsByCurrency(currencyType);
            
            for (int i = 0; i < descriptions.Count; i++)
            {
                var description = descriptions[i];
                var data = new StashItemData
                {
                    Type = description.Type,
                    CurrencyType = description.Currency,
                    Title = description.Name,
                    Description = description.Description,
                    Price = description.Price,
                    Value = description.Value,
                    Count = StashService.GetStashAmount(description.Type),
                    CountFormat = LocalizationModel.GetLocalizedValue(LocalizationTermType.OwnedCLN__0_)
                };
                
                inventoryData.Add(data);
            }

            for (int i = 0; i < list.Count; i++)
            {
                var stashItem = list[i];
                // Custom packs have no config row, so the title and description are built from the
                // currency name and the pack value, and Price is 0.
                var data = new StashItemData
                {
                    Type = stashItem.Type,
                    CurrencyType = stashItem.Currency,
                    Title = $"{currencyType.ToString()} Pack",
                    Description = $"Gives additional {stashItem.Value} {currencyType.ToString()} resources",
                    Price = 0,
                    Value = stashItem.Value,
                    Count = stashItem.Amount,
                    CountFormat = LocalizationModel.GetLocalizedValue(LocalizationTermType.OwnedCLN__0_)
                };
                
                inventoryData.Add(data);
            }
            
            // OrderBy is stable: values 500, 100 (offer) and 100 (custom) come out as 100 offer,
            // 100 custom, 500.
            inventoryData = inventoryData.OrderBy(x => x.Value).ToList();
            View.SetStashItemData(inventoryData);

            // The list goes back to the pool only after SetStashItemData has applied every entry
            // to a panel.
            ListPool<StashItemData>.Free(ref inventoryData);
        }

        /// <summary>
        /// Routes through ConfirmStashActivation, which activates directly when storage has room
        /// and otherwise opens the storage confirmation screen.
        /// </summary>
        private void OnActivateClicked(CurrencyType type, int value)
        {
            StashController.ConfirmStashActivation(type, value);
        }

        /// <summary>
        /// The stash type travels in Selection, because the popup signal only carries the
        /// confirmation kind.
        /// </summary>
        private void OnBuyClicked(StashType type)
        {
            Selection.SelectedStashType = type;
            RequestConfirmationPopupSignal.Dispatch(ConfirmationType.ResourceStashItem);
        }

        private void HandleAnimateCurrency(CurrencyType type)
        {
            View.AnimateCurrency(type);
        }
    }
}
