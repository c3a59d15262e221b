/*
 * Handles the inventory-confirmation popup. Cancel and the background button only hide the popup.
 * Accept maps the selected purchasable's currency to a stash tab, hides the popup and opens the
 * stash screen on that tab. Button listeners are added on register and removed on remove.
 */
using jalnemex.strategy.currency;
using jalnemex.strategy.playerStash;
using jalnemex.strategy.services;
using jalnemex.strategy.sound;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class InventoryConfirmationMediator : Mediator
    {
        [Inject]
        public InventoryConfirmationView View { get; set; }
    
        [Inject]
        public UIControllerNew UIController { get; set; }
    
        [Inject]
        public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

        [Inject]
        public Selection Selection { get; set; }
        
        [Inject]
        public PurchaseModel PurchaseModel { get; set; }
        
        [Inject]
        public StashController StashController { get; set; }

        /// <summary>
        /// The view's buttons are public fields, so the mediator attaches its handlers directly
        /// instead of through view events.
        /// </summary>
        public override void OnRegister()
        {
            View.CancelButton.onClick.AddListener(HandleClose);
            View.BackgroundButton.onClick.AddListener(HandleClose);
            View.AcceptButton.onClick.AddListener(HandleAccept);
        }

        public override void OnRemove()
        {
            View.CancelButton.onClick.RemoveListener(HandleClose);
            View.BackgroundButton.onClick.RemoveListener(HandleClose);
            View.AcceptButton.onClick.RemoveListener(HandleAccept);
        }
        
        private void HandleClose()
        {
            UIController.Hide(UserInterfaceStateType.ItemInventoryConfirmation);
        }
        
        /// <summary>
        /// Reads PurchaseModel.SelectedPurchasable, so a purchasable must be selected before Accept
        /// is clicked.
        /// </summary>
        private void HandleAccept()
        {
            // Currencies other than Gold and Water leave the tab as None, and None is still passed
            // to OpenScreen.
            ItemShopTabType type = ItemShopTabType.None;
            switch (PurchaseModel.SelectedPurchasable.CurrencyType)
            {
                case CurrencyType.Gold:
                    type = ItemShopTabType.Gold;
                    break;
                case CurrencyType.Water:
                    type = ItemShopTabType.Water;
                    break;
            }
            
            UIController.Hide(UserInterfaceStateType.ItemInventoryConfirmation);
            StashController.OpenScreen(type);
        }
        
        private void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }
    }
}
