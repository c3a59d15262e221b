/*
 * Runs the stash gameplay: adding packs to the player's stash inventory, buying configured packs
 * with rubies, spending packs into currency, and routing to the storage upgrade or item shop
 * screens. Inventory changes in the add, buy and activate methods are followed by
 * UpdateStashInventorySignal and a save through PlayerService. Spending first checks combined
 * storage capacity: a pack that fits is used at once, otherwise its value is parked in Selection
 * and a storage confirmation screen is shown. Adding packs raises an unseen counter which,
 * together with a time throttle held in memory, decides whether the stash popup is dispatched.
 */
using System;
using jalnemex.strategy.config;
using jalnemex.strategy.currency;
using jalnemex.strategy.currency.controller;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.missions;
using jalnemex.strategy.player;
using jalnemex.strategy.playerStash.controller;
using jalnemex.strategy.purchases;
using jalnemex.strategy.purchases.controller;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.specialOffers;
using jalnemex.strategy.strings;
using jalnemex.strategy.telemetry;
using jalnemex.strategy.vip;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.playerStash
{
    public class StashController
    {
        [Inject]
        public PlayerModel PlayerModel { get; set; }
        
        [Inject]
        public PlayerService PlayerService { get; set; }

        [Inject]
        public StashService StashService { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }
        
        [Inject]
        public StorageSetModel StorageSetModel { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }
        
        [Inject]
        public CancelEntityPurchaseSignal CancelEntityPurchaseSignal { get; set; }

        [Inject]
        public PurchaseModel PurchaseModel { get; set; }
        
        [Inject]
        public DeselectSelectedEntitySignal DeselectSelectedEntitySignal { get; set; }
        
        [Inject]
        public SelectEntitySignal SelectEntitySignal { get; set; }

        [Inject]
        public UpdateStashInventorySignal UpdateStashInventorySignal { get; set; }

        [Inject]
        public ShowStashPopupSignal ShowStashPopupSignal { get; set; }

        [Inject]
        public CurrencyIncreaseAmountSignal CurrencyIncreaseAmountSignal { get; set; }

        [Inject]
        public StashTypePuchaseConfirmedSignal StashTypePuchaseConfirmedSignal { get; set; }

        [Inject]
        public CurrencySetModel CurrencySetModel { get; set; }

        [Inject]
        public Selection Selection { get; set; }

        [Inject]
        public PurchaseController PurchaseController { get; set; }

        [Inject]
        public AnimateStashCurrencySignal AnimateStashCurrencySignal { get; set; }

        [Inject]
        public VipStatusModel VipStatusModel { get; set; }

        [Inject]
        public SwitchItemShopTabSignal SwitchItemShopTabSignal { get; set; }

        [Inject]
        public SpecialOffersService SpecialOffersService { get; set; }

        [Inject]
        public UIData UIData { get; set; }

        [Inject]
        public Config Config { get; set; }

        [Inject]
        public Tutorial Tutorial { get; set; }

        [Inject]
        public Telemetry Telemetry { get; set; }

        /// <summary>
        /// Starts at MinValue so the first popup of a session is not held back by the timeout; the
        /// value is not persisted.
        /// </summary>
        private DateTime lastPopupShownTime = DateTime.MinValue;

        /// <summary>
        /// Hooks purchase confirmation to BuyStashItemType, so a confirmed ruby purchase grants the
        /// pack.
        /// </summary>
        [PostConstruct]
        public void Initialize()
        {
            StashTypePuchaseConfirmedSignal.AddListener(BuyStashItemType);
        }

        /// <summary>
        /// Prices the pack in Ruby from its description and hands the confirmation signal and the
        /// type to PurchaseController; types without a description are ignored.
        /// </summary>
        public void RequestStashItemPurchase(StashType type)
        {
            StashImmutableModel stashDescription = StashService.GetStashDescription(type);
            if (stashDescription != null)
            {
                Purchase purchase = new Purchase(CurrencyType.Ruby, stashDescription.Price, StashTypePuchaseConfirmedSignal, type);
                PurchaseController.Purchase(purchase);
            }
        }

        /// <summary>
        /// Adds one pack of a configured type, creating the entry from its description on the first
        /// purchase. It then saves and tries to use the pack immediately.
        /// </summary>
        public void BuyStashItemType(StashType type)
        {
            StashItem stashItem = StashService.GetStashItem(type);
            
            if (stashItem == null)
            {
                stashItem = new StashItem();
                var stashDescription = StashService.GetStashDescription(type);
                stashItem.Type = type;
                stashItem.Currency = stashDescription.Currency;
                stashItem.Value = stashDescription.Value;
                stashItem.Amount = 1;
                
                PlayerModel.StashInventory.Add(stashItem);
            }
            else
            {
                stashItem.Amount++;
            }
            
            UpdateStashInventorySignal.Dispatch();
            PlayerService.Save(true);
            
            // The entry is read back from the inventory, which now holds it in both branches, and
            // its currency and value go to the capacity check.
            ConfirmStashActivation(StashService.GetStashItem(type).Currency, StashService.GetStashItem(type).Value);
        }

        /// <summary>
        /// Handles packs given by currency and value. GetStashType returns Custom when no
        /// configured pack matches, for example a Gold pack whose value is missing from the config.
        /// </summary>
        public void AddStashItem(CurrencyType currencyType, int value, int amount = 1)
        {
            StashItem stashItem = StashService.GetStashItem(currencyType, value);
            
            if (stashItem == null)
            {
                stashItem = new StashItem();
                stashItem.Type = StashService.GetStashType(currencyType, value);
                stashItem.Currency = currencyType;
                stashItem.Value = value;
                stashItem.Amount = amount;
                
                PlayerModel.StashInventory.Add(stashItem);
            }
            else
            {
                stashItem.Amount += amount;
            }
            
            // The unseen count is raised before ShowStashPopup, which compares it with the
            // configured threshold.
            PlayerService.Model.InventoryUnseenCount += amount;
            UpdateStashInventorySignal.Dispatch();
            ShowStashPopup();
            PlayerService.Save(true);
        }

        /// <summary>
        /// Same flow as the currency overload, but the entry is keyed by type and built from the
        /// pack's description.
        /// </summary>
        public void AddStashItem(StashType type, int amount = 1)
        {
            StashItem stashItem = StashService.GetStashItem(type);
            
            if (stashItem == null)
            {
                stashItem = new StashItem();
                var stashDescription = StashService.GetStashDescription(type);
                stashItem.Type = type;
                stashItem.Currency = stashDescription.Currency;
                stashItem.Value = stashDescription.Value;
                stashItem.Amount = amount;
                
                PlayerModel.StashInventory.Add(stashItem);
            }
            else
            {
                stashItem.Amount += amount;
            }

            PlayerService.Model.InventoryUnseenCount += amount;
            UpdateStashInventorySignal.Dispatch();
            ShowStashPopup();
            PlayerService.Save(true);
        }

        /// <summary>
        /// Shows the popup while fewer than StashPopupShowCount popups have appeared, or once
        /// unseen packs reach StashPopupUnseenPackCount, and only if StashPopupTimeoutSeconds have
        /// passed since the last one. Example: if the limit of 3 is already reached and 2 packs are
        /// unseen against a threshold of 5, no popup is shown.
        /// </summary>
        public void ShowStashPopup()
        {
            if (Tutorial.Active)
            {
                return;
            }
            
            if (PlayerModel.InventoryShownCount < Config.General.StashPopupShowCount || PlayerModel.InventoryUnseenCount >= Config.General.StashPopupUnseenPackCount)
            {
                if (DateTime.Now.Subtract(lastPopupShownTime).TotalSeconds >= Config.General.StashPopupTimeoutSeconds)
                {
                    ShowStashPopupSignal.Dispatch();
                    PlayerService.Model.InventoryShownCount++;
                    lastPopupShownTime = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Consumes one pack and adds no more than the free storage room. Example: with capacity
        /// 1000, a current amount of 900 and a 250 pack, 100 is added and the whole pack is used
        /// up.
        /// </summary>
        public void ActivateStashItem(CurrencyType currencyType, int value)
        {
            StashItem stashItem = StashService.GetStashItem(currencyType, value);

            if (stashItem != null)
            {
                var folowValue = value;
                
                stashItem.Amount--;

                int storageCapacity = StorageSetModel.GetCombinedCapacity(currencyType);
                int currentAmount  = CurrencySetModel.CurrencyInstances[currencyType].Amount;

                // In case the storage is almost full, use needed resource to full capacity and not more
                if (currentAmount + value > storageCapacity)
                {
                    folowValue = storageCapacity - currentAmount;
                }
                
                CurrencyIncreaseAmountSignal.Dispatch(currencyType, folowValue);
                // Runs after the decrement, so an entry that has reached zero leaves the
                // inventory.
                RemoveEmptyStashItem(currencyType, value);
                UpdateStashInventorySignal.Dispatch();
                AnimateStashCurrencySignal.Dispatch(currencyType);
                PlayerService.Save(true);

                // Telemetry receives the pack value, not the clamped amount.
                Telemetry.StashItemUsed(currencyType, value);
            }
        }

        /// <summary>
        /// With capacity 1000 and a current amount of 900, a 100 pack is used at once. A 250 pack
        /// instead stores 250 in Selection and opens the storage confirmation screen.
        /// </summary>
        public void ConfirmStashActivation(CurrencyType currencyType, int value)
        {
            int storageCapacity = StorageSetModel.GetCombinedCapacity(currencyType);
            int currentAmount  = CurrencySetModel.CurrencyInstances[currencyType].Amount;

            if (currentAmount + value <= storageCapacity)
            {
                ActivateStashItem(currencyType,value);
            }
            else
            {
                Selection.SelectedStashValue = value;
                UIController.Show(UserInterfaceStateType.StorageConfirmation);
            }
        }

        /// <summary>
        /// Removes the entry only when its amount is exactly zero.
        /// </summary>
        public void RemoveEmptyStashItem(CurrencyType currencyType, int value)
        {
            StashItem stashItem = StashService.GetStashItem(currencyType, value);
            if (stashItem != null && stashItem.Amount == 0)
            {
                PlayerModel.StashInventory.Remove(stashItem);
            }
        }

        /// <summary>
        /// Only Gold and Water map to a storage type; other currencies look up EntityType.None. The
        /// lowest-level storage instance is selected, and the upgrade screen replaces the
        /// confirmation and shop screens.
        /// </summary>
        public void ShowStorageUpgrade(CurrencyType currencyType)
        {
            EntityType entityType = EntityType.None;

            switch (currencyType)
            {
                case CurrencyType.Gold:
                    entityType = EntityType.GoldStorage;
                    break;
                case CurrencyType.Water:
                    entityType = EntityType.WaterStorage;
                    break;
            }

            int entityId = EntityService.GetLowestLevelEntityInstance(entityType);

            if (entityId != -1)
            {
                // A pending entity purchase is cancelled first, and the current selection is
                // cleared only if a different entity is selected.
                if (PurchaseModel.Purchasing)
                {
                    CancelEntityPurchaseSignal.Dispatch();
                }

                if (entityId != EntityService.GetSelectedEntityID())
                {
                    DeselectSelectedEntitySignal.Dispatch();
                }

                SelectEntitySignal.Dispatch(entityId);

                UIController.Hide(UserInterfaceStateType.StorageConfirmation);
                UIController.Hide(UserInterfaceStateType.ItemShop);
                UIController.Show(UserInterfaceStateType.EntityUpgrade);
            }
            else
            {
                // -1 means no storage instance was found, so only the confirmation screen is
                // closed.
                Debug.LogError("No storages!");
                UIController.Hide(UserInterfaceStateType.StorageConfirmation);
            }
        }

        /// <summary>
        /// Opening the shop resets the unseen counter that ShowStashPopup reads, and activates the
        /// gold or water resource offer for those tabs.
        /// </summary>
        public void OpenScreen(ItemShopTabType tab)
        {
            Selection.SelectedItemTab = tab;

            switch (tab)
            {
                case ItemShopTabType.Gold:
                    SpecialOffersService.ActivateType(SpecialOfferType.ResourcesGold);
                    break;
                case ItemShopTabType.Water:
                    SpecialOffersService.ActivateType(SpecialOfferType.ResourcesWater);
                    break;
            }
            
            PlayerService.Model.InventoryUnseenCount = 0;
            VipStatusModel.VipPurchaseActive = true;

            // When the shop is already open, only its tab is switched instead of showing it again.
            if (UIData.ActivePopups.Contains(UserInterfaceStateType.ItemShop))
            {
                SwitchItemShopTabSignal.Dispatch(tab);
            }
            else
            {
                UIController.Show(UserInterfaceStateType.ItemShop);
            }
        }
    }
}
