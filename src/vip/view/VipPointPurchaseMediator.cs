/*
 * Drives the VIP points shop screen. On registration it wires the close, back and background
 * buttons, sound, and the buy and activate events, then fills one panel per VipPointType in the
 * service's order and the top progress bar. Later updates arrive through two signals: a changed
 * type redraws its panel and the top bar with animation, and an added type is activated at once
 * when no purchase is active. Buying stores the type in Selection and requests a confirmation
 * popup, while activating dispatches ActivateVipPointsTypeSignal. OnRemove undoes every
 * subscription.
 */
using System;
using System.Collections.Generic;
using jalnemex.strategy.localization;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.sound;
using jalnemex.strategy.vip.controller;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.vip.view
{
    public class VipPointPurchaseMediator : Mediator
    {
        [Inject]
        public VipPointPurchaseView View { get; set; }

        [Inject]
        public VipService VipService { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

        [Inject]
        public Selection Selection { get; set; }

        [Inject]
        public VipPointsTypeChangedSignal VipPointsTypeChangedSignal { get; set; }

        [Inject]
        public VipPointsTypeAddedSignal VipPointsTypeAddedSignal { get; set; }

        [Inject]
        public RequestConfirmationPopupSignal RequestConfirmationPopupSignal { get; set; }

        [Inject]
        public ActivateVipPointsTypeSignal ActivateVipPointsTypeSignal { get; set; }

        [Inject]
        public LocalizationModel LocalizationModel { get; set; }

        public override void OnRegister()
        {
            // Each button is optional, so each one is wired only when assigned.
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

            // Panel slot i belongs to entry i of this order. Later updates find the slot through
            // GetVipPointTypeIndex, so the two must agree.
            List<VipPointType> vipPointTypeOrder = VipService.GetVipPointTypeOrder();
            bool isActive = VipService.IsVipPointPurchaseActive();

            View.SetVipPointPanelCount(vipPointTypeOrder.Count);
            // Closures are bound per slot before the content is filled, so each click reports the
            // type shown in that slot.
            View.SetVipPointPanelButtonCallbacks(vipPointTypeOrder);

            for (int i = 0; i < vipPointTypeOrder.Count; i++)
            {
                VipPointType type = vipPointTypeOrder[i];
                int count = VipService.GetVipPointInventoryAmount(type);
                VipPointsInfoImmutableModel vipPointsInfo = VipService.GetVipPointsInfoDescription(type);

                // onlyBuy is isActive: while a purchase is active, panels offer only Buy, and
                // otherwise an owned type shows Activate. The "Buy & Use" title fits
                // HandleVipPointsTypeAddedSignal, which activates a newly added type. The first
                // fill does not animate.
                View.SetVipPointsPanel(
                    i,
                    vipPointsInfo.Name,
                    vipPointsInfo.Points,
                    vipPointsInfo.Description,
                    LocalizationModel.GetLocalizedValue(LocalizationTermType.OwnedCLN__0_),
                    count,
                    vipPointsInfo.Price,
                    isActive,
                    isActive ? "Buy" : "Buy & Use",
                    false
                );
            }


            int currLevel = VipService.GetVipLevel();
            int nextLevel = currLevel + 1;

            string currLevelDesc = string.Format("VIP {0}", currLevel);
            string nextLevelDesc = string.Format("VIP {0}", nextLevel);
            string currPointDesc = string.Format("({0})", VipService.GetPointsNeededForLevel(currLevel).ToSpaceString());
            string nextPointDesc = string.Format("({0})", VipService.GetPointsNeededForLevel(nextLevel).ToSpaceString());
            // Progress through the current level's band, with both parts cast to float before
            // dividing. For example, thresholds of 1000 and 3000 with 1800 total points give 800 /
            // 2000 = 0.4. Equal thresholds would divide by zero, which float math turns into
            // infinity or NaN.
            float fillAmount = (float)(VipService.GetTotalPoints() - VipService.GetPointsNeededForLevel(currLevel)) /
                              (float)(VipService.GetPointsNeededForLevel(nextLevel) - VipService.GetPointsNeededForLevel(currLevel));

            View.UpdateTopPanel(LocalizationModel.GetLocalizedValue(LocalizationTermType.VipPointsDescription), currPointDesc, nextPointDesc, currLevelDesc, nextLevelDesc, VipService.GetTotalPoints().ToSpaceString(), fillAmount);

            // The signals are subscribed only after the first fill.
            VipPointsTypeChangedSignal.AddListener(HandleVipPointsTypeChangedSignal);
            VipPointsTypeAddedSignal.AddListener(HandleVipPointsTypeAddedSignal);
        }

        public override void OnRemove()
        {

            VipPointsTypeChangedSignal.RemoveListener(HandleVipPointsTypeChangedSignal);
            VipPointsTypeAddedSignal.RemoveListener(HandleVipPointsTypeAddedSignal);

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

        /// <summary>
        /// Activates the new type at once when no purchase is active.
        /// </summary>
        void HandleVipPointsTypeAddedSignal(VipPointType type)
        {
            // use activate vip point
            if (!VipService.IsVipPointPurchaseActive())
            {
                OnActivateClicked(type);
            }
        }

        /// <summary>
        /// Redraws only the slot for this type, with animate set to true so a count change plays
        /// its animation, then recomputes the top bar with the same formula used in OnRegister.
        /// </summary>
        void HandleVipPointsTypeChangedSignal(VipPointType type)
        {
            int count = VipService.GetVipPointInventoryAmount(type);
            VipPointsInfoImmutableModel vipPointsInfo = VipService.GetVipPointsInfoDescription(type);
            int index = VipService.GetVipPointTypeIndex(type);
            bool isActive = VipService.IsVipPointPurchaseActive();


            View.SetVipPointsPanel(
                index,
                vipPointsInfo.Name,
                vipPointsInfo.Points,
                vipPointsInfo.Description,
                LocalizationModel.GetLocalizedValue(LocalizationTermType.OwnedCLN__0_),
                count,
                vipPointsInfo.Price,
                isActive,   
                isActive ? "Buy" : "Buy & Use",
                true
            );


            // update top panel

            int currLevel = VipService.GetVipLevel();
            int nextLevel = currLevel + 1;

            string currLevelDesc = string.Format("VIP {0}", currLevel);
            string nextLevelDesc = string.Format("VIP {0}", nextLevel);
            string currPointDesc = string.Format("({0})", VipService.GetPointsNeededForLevel(currLevel).ToSpaceString());
            string nextPointDesc = string.Format("({0})", VipService.GetPointsNeededForLevel(nextLevel).ToSpaceString());
            float fillAmount = (float)(VipService.GetTotalPoints() - VipService.GetPointsNeededForLevel(currLevel)) /
                              (float)(VipService.GetPointsNeededForLevel(nextLevel) - VipService.GetPointsNeededForLevel(currLevel));

            View.UpdateTopPanel(LocalizationModel.GetLocalizedValue(LocalizationTermType.VipPointsDescription), currPointDesc, nextPointDesc, currLevelDesc, nextLevelDesc, VipService.GetTotalPoints().ToSpaceString(), fillAmount);
        }

        void OnActivateClicked(VipPointType type)
        {
            ActivateVipPointsTypeSignal.Dispatch(type);
        }

        private void OnBuyClicked(VipPointType type)
        {
            // Selection carries the type to the confirmation flow. It is set before the dispatch
            // so the handler can read it.
            Selection.SelectedVipPoint = type;

            RequestConfirmationPopupSignal.Dispatch(ConfirmationType.VipPointPurchase);
        }

        /// <summary>
        /// Close hides both the purchase screen and VIP home; Back hides only the purchase screen.
        /// </summary>
        private void HandleCloseButton()
        {
            UIController.HideMultiple(UserInterfaceStateType.VipPointPurchase, UserInterfaceStateType.VipHome);
        }

        private void HandleBackButton()
        {
            UIController.Hide(UserInterfaceStateType.VipPointPurchase);
        }

        void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }
    }
}
