/*
 * On register, the mediator wires the view's buttons and events. It then sizes and fills one panel
 * per subscription in the service's order and listens for count changes and additions. OnRemove
 * detaches the same handlers. Buying goes through the selection and a confirmation popup, and
 * activating goes out as ActivateVipSubscriptionTypeSignal. A count change redraws only the
 * affected panel, with animation.
 */
using System.Collections.Generic;
using jalnemex.strategy.localization;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.sound;
using jalnemex.strategy.vip.controller;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.vip.view
{
    /// <summary>
    /// Buying and activating VIP subscriptions. While a subscription runs the rows are buy-only;
    /// otherwise a subscription just bought is activated at once ("Buy & Use").
    /// </summary>
    public class VipSubscriptionPurchaseMediator : Mediator
    {
        [Inject] public VipSubscriptionPurchaseView View { get; set; }
        [Inject] public VipService VipService { get; set; }
        [Inject] public UIControllerNew UIController { get; set; }
        [Inject] public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }
        [Inject] public Selection Selection { get; set; }
        [Inject] public VipSubscriptionCountChangedSignal VipSubscriptionCountChangedSignal { get; set; }
        [Inject] public VipSubscriptionAddedSignal VipSubscriptionAddedSignal { get; set; }
        [Inject] public RequestConfirmationPopupSignal RequestConfirmationPopupSignal { get; set; }
        [Inject] public ActivateVipSubscriptionTypeSignal ActivateVipSubscriptionTypeSignal { get; set; }
        [Inject] public LocalizationModel LocalizationModel { get; set; }

        public override void OnRegister()
        {
            // The buttons are optional in the prefab, so each one is wired only if it is assigned.
            if (View.BackButton != null)
            {
                View.BackButton.onClick.AddListener(HandleBackButton);
            }

            if (View.CloseButton != null)
            {
                View.CloseButton.onClick.AddListener(HandleCloseButton);
            }

            if (View.BackgroundButton != null)
            {
                View.BackgroundButton.onClick.AddListener(HandleCloseButton);
            }

            View.ButtonClicked += HandleSound;
            View.BuyClicked += OnBuyClicked;
            View.ActivateClicked += OnActivateClicked;

            List<VipSubscriptionType> order = VipService.GetSubscriptionTypeOrder();
            // Panels beyond the order are hidden first. The view binds callbacks only for rows it
            // has, so if the order is longer than the prefab's rows, the extra types get no panel.
            View.SetSubscriptionPanelCount(order.Count);
            View.SetSubscriptionPanelButtonCallbacks(order);
            for (int i = 0; i < order.Count; i++)
            {
                // The first fill is not animated; only later count changes animate.
                SetPanel(order[i], false);
            }

            // The signals are subscribed only after all panels are drawn, and OnRemove
            // unsubscribes them first.
            VipSubscriptionCountChangedSignal.AddListener(HandleVipSubscriptionCountChanged);
            VipSubscriptionAddedSignal.AddListener(HandleVipSubscriptionAdded);
        }

        public override void OnRemove()
        {
            VipSubscriptionCountChangedSignal.RemoveListener(HandleVipSubscriptionCountChanged);
            VipSubscriptionAddedSignal.RemoveListener(HandleVipSubscriptionAdded);

            if (View.BackButton != null)
            {
                View.BackButton.onClick.RemoveListener(HandleBackButton);
            }

            if (View.CloseButton != null)
            {
                View.CloseButton.onClick.RemoveListener(HandleCloseButton);
            }

            if (View.BackgroundButton != null)
            {
                View.BackgroundButton.onClick.RemoveListener(HandleCloseButton);
            }

            View.ButtonClicked -= HandleSound;
            View.BuyClicked -= OnBuyClicked;
            View.ActivateClicked -= OnActivateClicked;
        }

        private void SetPanel(VipSubscriptionType type, bool animate)
        {
            // The panel index comes from GetVipSubscriptionTypeIndex rather than from a loop
            // position, so the signal handlers can redraw a single type.
            VipSubscriptionInfoImmutableModel info = VipService.GetSubscriptionInfoDescription(type);
            bool isActive = VipService.IsVipSubscriptionActive();
            // Whether any subscription is running decides both the buy-only mode and the button
            // title. The duration goes in as seconds, so 24 hours becomes 86400.
            View.SetSubscriptionPanel(
                VipService.GetVipSubscriptionTypeIndex(type),
                info.Name,
                info.TimeInHours * 3600f,
                info.Description,
                LocalizationModel.GetLocalizedValue(LocalizationTermType.OwnedCLN__0_),
                VipService.GetSubscriptionInventoryAmount(type),
                info.Price,
                isActive,
                isActive ? "Buy" : "Buy & Use",
                animate);
        }

        private void HandleVipSubscriptionCountChanged(VipSubscriptionType type)
        {
            SetPanel(type, true);
        }

        private void HandleVipSubscriptionAdded(VipSubscriptionType type)
        {
            // An added subscription is activated only when none is running; otherwise nothing is
            // dispatched here. Activation takes the same path as the row's activate button, so
            // both dispatch the same signal.
            if (!VipService.IsVipSubscriptionActive())
            {
                OnActivateClicked(type);
            }
        }

        private void OnActivateClicked(VipSubscriptionType type)
        {
            ActivateVipSubscriptionTypeSignal.Dispatch(type);
        }

        private void OnBuyClicked(VipSubscriptionType type)
        {
            // The confirmation popup reads the chosen subscription from the selection.
            Selection.SelectedVipSubscription = type;
            RequestConfirmationPopupSignal.Dispatch(ConfirmationType.VipSubscriptionPurchase);
        }

        private void HandleCloseButton()
        {
            // Close hides both this screen and the VIP home screen; Back hides only this one.
            UIController.HideMultiple(UserInterfaceStateType.VipSubscriptionPurchase, UserInterfaceStateType.VipHome);
        }

        private void HandleBackButton()
        {
            UIController.Hide(UserInterfaceStateType.VipSubscriptionPurchase);
        }

        private void HandleSound(UISoundType type)
        {
            // Forwards the view's UI sound requests to the sound signal.
            PlaySoundTypeSignal.Dispatch(type);
        }
    }
}
