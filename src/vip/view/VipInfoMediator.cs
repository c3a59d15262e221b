/*
 * Connects the VIP info view to VipService: on registration it subscribes to the view's visibility
 * and add-points events and to the level-selected signal, then initializes the view with the
 * player's current level. Each panel gets its data only when it becomes visible, and its
 * add-points button listener is attached then and removed when it becomes invisible, so a panel
 * shown again gets no duplicate listener. OnRemove undoes every subscription made in OnRegister.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;
using System.Linq;
using jalnemex.core.pools;
using jalnemex.strategy.localization;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;

namespace jalnemex.strategy.vip.view
{
    public class VipInfoMediator : Mediator
    {
        [Inject] public VipInfoView View { get; set; }
        [Inject] public UIControllerNew UIController { get; set; }
        [Inject] public VipService VipService { get; set; }
        [Inject] public TimeViewExtension TimeViewExtension { get; set; }
        [Inject] public Selection Selection { get; set; }
        [Inject] public LocalizationModel LocalizationModel { get; set; }
        [Inject] public IResourceProvider ResourceProvider { get; set; }
        [Inject] public VipLevelSelectedSignal VipLevelSelectedSignal { get; set; }

        public override void OnRegister()
        {
            View.VisibleEvent += HandleVisibleEvent;
            View.InvisibleEvent += HandleInvisibleEvent;

            VipLevelSelectedSignal.AddListener(HandleVipLevelSelected);
            View.Initialize(ResourceProvider, VipService.GetVipLevel());

            View.AddPointsButtonClicked += HandleAddPointsButton;
        }

        public override void OnRemove()
        {
            View.VisibleEvent -= HandleVisibleEvent;
            View.InvisibleEvent -= HandleInvisibleEvent;
            View.AddPointsButtonClicked -= HandleAddPointsButton;
            VipLevelSelectedSignal.RemoveListener(HandleVipLevelSelected);
        }

        /// <summary>
        /// id is the panel's VIP level. Each bonus is labelled with the localized value for Vip
        /// plus the enum name and shown with a minus sign for NegativeBonuses, as time text for
        /// FreeFinishSeconds, or with a plus sign otherwise. Example: a TrainingTime value of 10
        /// shows -10%.
        /// </summary>
        private void HandleVisibleEvent(VipInfoPanel panel, int id)
        {
            var playerVipLevel = VipService.GetVipLevel();
            var itemVipLevel = id;

            var bonusDictionary = VipService.GetVipLevelBonuses(itemVipLevel);
            var bonusDataDictionary = new Dictionary<string, string>();

            foreach (var bonus in bonusDictionary)
            {
                var displayValue = $"+{bonus.Value}%";
                if (VipService.NegativeBonuses.Contains(bonus.Key))
                    displayValue = $"-{bonus.Value}%";
                else if (bonus.Key == VipBonusType.FreeFinishSeconds)
                    displayValue = TimeViewExtension.DisplayTime(TimeSpan.FromSeconds(bonus.Value), 0, true, false);
                // Dictionary.Add throws if two bonus types localize to the same label.
                bonusDataDictionary.Add(LocalizationModel.GetLocalizedValue($"Vip{bonus.Key.ToString()}"),
                    displayValue);
            }

            // Active marks the player's own level and PointPanelActive only higher levels; the
            // point text gives that level's point threshold minus the player's current total.
            var data = new VipInfoData
            {
                Level = $"{itemVipLevel}",
                Bonuses = bonusDataDictionary,
                Active = itemVipLevel == playerVipLevel,
                PointPanelActive = itemVipLevel > playerVipLevel,
                PointText =
                    $"For this level earn {(VipService.GetPointsNeededForLevel(itemVipLevel) - VipService.GetTotalPoints()).ToSpaceString()} points"
            };

            panel.Initialize(data);

            panel.AddPointsButton.onClick.AddListener(HandleAddPointsButton);
        }

        private void HandleInvisibleEvent(VipInfoPanel panel)
        {
            panel.AddPointsButton.onClick.RemoveListener(HandleAddPointsButton);
        }

        /// <summary>
        /// Moves the view to the level carried by VipLevelSelectedSignal.
        /// </summary>
        private void HandleVipLevelSelected(int level)
        {
            this.View.AnimateToLevel(level);
        }

        private void HandleCloseButton()
        {
        }

        /// <summary>
        /// Shared by the view-wide add-points event and each visible panel's button; opens the VIP
        /// point purchase screen.
        /// </summary>
        private void HandleAddPointsButton()
        {
            Debug.LogError("HandleAddPointsButton");
            UIController.Show(UserInterfaceStateType.VipPointPurchase);
        }

        private void HandleBackButton()
        {
            UIController.Hide(UserInterfaceStateType.VipInfo);
        }
    }
}
