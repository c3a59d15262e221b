/*
 * Drives the currency bars at the top of the screen and routes the panel's buttons to the stash
 * screen. On register it sets each slot's icon and draws each currency's amount against its
 * combined storage capacity. It redraws a currency when its amount changes, when storage capacity
 * changes, or when the first currency particle of an animation arrives. The add button opens the
 * stash on the Ruby tab, and the per-currency stash buttons open it on the matching tab.
 */
using jalnemex.strategy.currency;
using jalnemex.strategy.currency.controller;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.entity.construction;
using jalnemex.strategy.entity.storage;
using System.Collections.Generic;
using jalnemex.strategy.animation;
using jalnemex.strategy.playerStash;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    public class CurrencyPanelMediator : Mediator
    {
        [Inject]
        public CurrencyPanelView View { get; set; }

        [Inject]
        public CurrencySetModel CurrencySetModel { get; set; }

        [Inject]
        public StorageSetModel StorageSetModel { get; set; }

        [Inject]
        public CurrencyAmountChangedSignal CurrencyAmountChangedSignal { get; set; }

        [Inject]
        public StorageCapacityChangedSignal StorageCapacityChangedSignal { get; set; }

        [Inject] public UIControllerNew UIController { get; set; }
        [Inject] public StashController StashController { get; set; }

        [Inject]
        public CurrencyParticleAnimationSignal CurrencyParticleAnimationSignal { get; set; }

        public override void OnRegister()
        {
            // The button events are wired before the first draw so no click after registration is
            // missed.
            View.AddOpalsButtonClicked += HandleAddOpalsButtonClicked;
            View.OpenStashRequest += HandleOpenStashRequest;
            SetCurrencyAmounts(CurrencySetModel.CurrencyInstances);
            CurrencyAmountChangedSignal.AddListener(HandleCurrencyAmountChangedSignal);
            StorageCapacityChangedSignal.AddListener(StorageCapacityChange);
            CurrencyParticleAnimationSignal.AddListener(HandleCurrencyParticleAnimation);
        }

        public override void OnRemove()
        {
            View.AddOpalsButtonClicked -= HandleAddOpalsButtonClicked;
            View.OpenStashRequest -= HandleOpenStashRequest;
            CurrencyAmountChangedSignal.RemoveListener(HandleCurrencyAmountChangedSignal);
            StorageCapacityChangedSignal.RemoveListener(StorageCapacityChange);
            CurrencyParticleAnimationSignal.RemoveListener(HandleCurrencyParticleAnimation);
        }

        private void HandleCurrencyAmountChangedSignal(CurrencyType type, int arg2)
        {
            HandleCurrencyAmountChanged(type);
        }

        /// <summary>
        /// The code tells which particle of a currency animation has landed; codes other than 1 and
        /// -1 are ignored.
        /// </summary>
        void HandleCurrencyParticleAnimation(CurrencyType type, int code)
        {
            switch (code)
            {
                case 1: // 1st arrival
                    HandleCurrencyAmountChanged(type);
                    break;
                case -1: // last arrival
                    Debug.LogError("last arrived");
                    break;
            }
        }

        private void HandleAddOpalsButtonClicked()
        {
            StashController.OpenScreen(ItemShopTabType.Ruby);
        }

        /// <summary>
        /// Gold and Water map to their own tabs; any other currency opens the stash with the None
        /// tab.
        /// </summary>
        private void HandleOpenStashRequest(CurrencyType type)
        {
            ItemShopTabType stashTab = ItemShopTabType.None;
            if (type == CurrencyType.Gold)
                stashTab = ItemShopTabType.Gold;
            else if (type == CurrencyType.Water)
                stashTab = ItemShopTabType.Water;
            StashController.OpenScreen(stashTab);
        }

        /// <summary>
        /// The slot index i is the currency's position in the display order, so the icon and the
        /// bar land in the same progress view.
        /// </summary>
        private void SetCurrencyAmounts(Dictionary<CurrencyType, CurrencyMutableModel> currencyModels)
        {
            var currencyDisplayOrder = View.CurrencyDisplayOrder;
            for (int i = 0; i < currencyDisplayOrder.Count; i++)
            {
                var currencyType = currencyDisplayOrder[i];
                View.SetIcon(i, CurrencySetModel.GetIcon(currencyType, false));
                HandleCurrencyAmountChanged(currencyType);
            }
        }

        void StorageCapacityChange(CurrencyType currencyType, int amount)
        {
            HandleCurrencyAmountChanged(currencyType);
        }

        /// <summary>
        /// With a display order of Gold then Water, a Water change gives index 1 and updates the
        /// second progress view; a currency not in the order gives -1, which the view ignores.
        /// </summary>
        private void HandleCurrencyAmountChanged(CurrencyType currencyType)
        {
            var currency = CurrencySetModel.GetCurrencyInstanceByType(currencyType);
            View.SetCurrency(
                View.CurrencyDisplayOrder.IndexOf(currencyType),
                currency.Amount,
                StorageSetModel.GetCombinedCapacity(currencyType)
            );
        }
    }
}
