/*
 * Runs the item shop screen. It opens on the tab stored in Selection and writes each tab's
 * description. For Gold and Water it also shows combined storage capacity and hourly production
 * and refreshes the resource inventory. Every tab change goes through View.SetViewData, which
 * raises OnButtonClicked into HandleTabButtonClicked; this holds for a tab button, the initial
 * open and SwitchItemShopTabSignal alike. The tab that handler records gates later refreshes:
 * storage-capacity changes and newly constructed collectors update the figures only while the
 * matching currency tab is open.
 */
using jalnemex.core.pools;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.entity.construction;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.localization;
using jalnemex.strategy.playerStash;
using jalnemex.strategy.services;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class ItemShopMediator : Mediator
    {
        [Inject]
        public ItemShopView View { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }
        
        [Inject]
        public LocalizationModel LocalizationModel { get; set; }
        
        [Inject]
        public Selection Selection { get; set; }
        
        [Inject]
        public StorageSetModel StorageSetModel { get; set; }
        
        [Inject]
        public CollectorService CollectorService { get; set; }

        [Inject]
        public EntityConstructedSignal EntityConstructedSignal { get; set; }

        [Inject]
        public StorageCapacityChangedSignal StorageCapacityChangedSignal { get; set; }
        
        [Inject]
        public SwitchItemShopTabSignal SwitchItemShopTabSignal { get; set; }
        
        [Inject]
        public IResourceProvider ResourceProvider { get; set; }

        /// <summary>
        /// The last tab passed through HandleTabButtonClicked; the initial SetViewData call in
        /// OnRegister sets it.
        /// </summary>
        private ItemShopTabType _currentTab;

        public override void OnRegister()
        {
            // The inventory is initialized first because the initial SetViewData below can reach
            // InventoryView.UpdateViewData for the Gold or Water tab.
            View.InventoryView.Initialize(ResourceProvider);
            
            // Subscribing before SetViewData lets the opening tab run through
            // HandleTabButtonClicked too, which fills the description and _currentTab.
            View.OnButtonClicked += HandleTabButtonClicked;
            var tabType = Selection.SelectedItemTab;
            // A stored tab of None falls back to Gold.
            View.SetViewData(tabType == ItemShopTabType.None ? ItemShopTabType.Gold : tabType);

            View.CloseButton.onClick.AddListener(HandleCloseButton);
            View.BackgroundButton.onClick.AddListener(HandleCloseButton);

            // External tab switches call the view directly; the view then raises OnButtonClicked,
            // so they reach HandleTabButtonClicked as well.
            SwitchItemShopTabSignal.AddListener(View.SetViewData);
            StorageCapacityChangedSignal.AddListener(StorageCapacityChange);
            EntityConstructedSignal.AddListener(OnContractCollected);
        }

        public override void OnRemove()
        {
            View.OnButtonClicked -= HandleTabButtonClicked;
            View.CloseButton.onClick.RemoveListener(HandleCloseButton);
            View.BackgroundButton.onClick.RemoveListener(HandleCloseButton);
            
            // Removal mirrors OnRegister so the mediator stops receiving signals once the view
            // goes away.
            SwitchItemShopTabSignal.RemoveListener(View.SetViewData);
            StorageCapacityChangedSignal.RemoveListener(StorageCapacityChange);
            EntityConstructedSignal.RemoveListener(OnContractCollected);

        }

        private void HandleCloseButton()
        {
            UIController.Hide(UserInterfaceStateType.ItemShop);
        }
        
        private void HandleTabButtonClicked(ItemShopTabType index)
        {
            _currentTab = index;
            var text = string.Empty;
            switch (index)
            {
                case ItemShopTabType.SpeedUp:
                    text = LocalizationModel.GetLocalizedValue(LocalizationTermType.ItemShopSpeedUpDescription);
                    break;
                case ItemShopTabType.Vip:
                    text = LocalizationModel.GetLocalizedValue(LocalizationTermType.ItemShopVipDescription);
                    break;
                case ItemShopTabType.Gold:
                    text = LocalizationModel.GetLocalizedValue(LocalizationTermType.ResourceStashDescription);
                    Selection.SelectedStashCurrency = CurrencyType.Gold;
                    // Each localized text is used as a format string, with the formatted value as
                    // its single argument.
                    View.SetCurrency(
                        string.Format(LocalizationModel.GetLocalizedValue(LocalizationTermType.MaxCLN__0_), StorageSetModel.GetCombinedCapacity(CurrencyType.Gold).ToSpaceString()),
                        string.Format(LocalizationModel.GetLocalizedValue(LocalizationTermType.Production_per_hourCLN__0_),
                            CollectorService.GetCombinedProductionRate(CurrencyType.Gold).ToSpaceString())
                        );
                    View.InventoryView.UpdateViewData();
                    break;
                case ItemShopTabType.Water:
                    text = LocalizationModel.GetLocalizedValue(LocalizationTermType.ResourceStashDescription);
                    Selection.SelectedStashCurrency = CurrencyType.Water;
                    View.SetCurrency(
                        string.Format(LocalizationModel.GetLocalizedValue(LocalizationTermType.MaxCLN__0_), StorageSetModel.GetCombinedCapacity(CurrencyType.Water).ToSpaceString()),
                        string.Format(LocalizationModel.GetLocalizedValue(LocalizationTermType.Production_per_hourCLN__0_),
                            CollectorService.GetCombinedProductionRate(CurrencyType.Water).ToSpaceString())
                    );
                    View.InventoryView.UpdateViewData();                    
                    break;
                // Ruby, SpeedUp, Vip and any unlisted tab never call SetCurrency, so the extra
                // panel stays hidden as SetViewData left it; an unlisted tab also gets an empty
                // description.
                case ItemShopTabType.Ruby:
                    text = LocalizationModel.GetLocalizedValue(LocalizationTermType.ItemShopRubyDescription);
                    break;
            }
            
            View.SetDescription(text);
        }
        
        private void OnContractCollected(int entityID)
        {
            HandleEntitySetViewEntityUpgradedSignal(entityID);
        }
        
        private void HandleEntitySetViewEntityUpgradedSignal(int entityID)
        {
            // Entities that are not collectors, or collectors whose currency is None, change
            // nothing.
            if(CollectorService.HasInstance(entityID))
            {
                var type = CollectorService.GetCurrencyType(entityID);
                if(type != CurrencyType.None)
                {
                    HandleCurrencyAmountChanged(type);
                }
            }
        }   
        
        private void StorageCapacityChange(CurrencyType currencyType, int amount)
        {
            // The signal's amount is ignored; the capacity is read again as a combined total from
            // StorageSetModel.
            HandleCurrencyAmountChanged(currencyType);
        }

        /// <summary>
        /// Refreshes the figures only when the open tab is the tab of the given currency.
        /// </summary>
        private void HandleCurrencyAmountChanged(CurrencyType currencyType)
        {
            // Returns unless the pair is Gold with the Gold tab or Water with the Water tab; for
            // example, a Water capacity change while the Gold tab is open does nothing.
            if ((currencyType != CurrencyType.Gold || _currentTab != ItemShopTabType.Gold) &&
                (currencyType != CurrencyType.Water || _currentTab != ItemShopTabType.Water))
                return;
            View.SetCurrency(
                string.Format(LocalizationModel.GetLocalizedValue(LocalizationTermType.MaxCLN__0_), StorageSetModel.GetCombinedCapacity(currencyType).ToSpaceString()),
                string.Format(LocalizationModel.GetLocalizedValue(LocalizationTermType.Production_per_hourCLN__0_),
                    CollectorService.GetCombinedProductionRate(currencyType).ToSpaceString())
            );
        }
    }
}
