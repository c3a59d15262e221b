/*
 * Keeps the VIP status widget in step with VipService and PlayerModel. On register it refreshes
 * the level, subscription state and unlock flag, and shows any cached daily points once. Later
 * refreshes come from VipPointsTypeChangedSignal and VipSubscriptionStateChangedSignal.
 * UnlockVipPanelSignal only updates button visibility. The VIP button opens the VipHome state.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.player;
using jalnemex.strategy.vip;
using jalnemex.strategy.vip.controller;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class VipStatusMediator : Mediator
    {
        [Inject]
        public VipStatusView View { get; set; }

        [Inject]
        public VipService VipService { get; set; }

        [Inject]
        public VipController VipController { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public PlayerModel PlayerModel { get; set; }

        [Inject]
        public VipPointsTypeChangedSignal VipPointsTypeChangedSignal{ get; set; }

        [Inject]
        public UnlockVipPanelSignal UnlockVipPanelSignal { get; set; }

        [Inject]
        public VipSubscriptionStateChangedSignal VipSubscriptionStateChangedSignal { get; set; }

        public override void OnRegister()
        {
            this.View.VipButtonClicked += this.HandleVipButtonClicked;
            this.VipPointsTypeChangedSignal.AddListener(this.VipPointsTypeChanged);
            this.VipSubscriptionStateChangedSignal.AddListener(this.UpdateViewData);
            this.UnlockVipPanelSignal.AddListener(this.UnlockVipPanel);
            this.UpdateViewData();
            this.HandleShowVipPopup(this.VipService.GetCachedDailyPoints());
        }

        public override void OnRemove()
        {
            this.View.VipButtonClicked -= this.HandleVipButtonClicked;
            // Removes the same three signal listeners and the view event added in OnRegister.
            this.UnlockVipPanelSignal.RemoveListener(this.UnlockVipPanel);
            this.VipPointsTypeChangedSignal.RemoveListener(this.VipPointsTypeChanged);
            this.VipSubscriptionStateChangedSignal.RemoveListener(this.UpdateViewData);
        }

        private void HandleVipButtonClicked()
        {
            this.UIController.Show(UserInterfaceStateType.VipHome);
        }

        /// <summary>
        /// Refreshes unlock visibility, level and subscription colors together, so every trigger
        /// leaves all three consistent.
        /// </summary>
        private void UpdateViewData()
        {
            UnlockVipPanel();
            View.SetLevel(VipService.GetVipLevel());
            View.SetActive(VipService.IsVipSubscriptionActive());
        }
        
        private void UnlockVipPanel()
        {
            View.SetUnlocked(PlayerModel.VipUnlocked);
        }

        private void VipPointsTypeChanged(VipPointType type)
        {
            this.UpdateViewData();
        }

        private void HandleShowVipPopup(int points)
        {
            // Zero points shows nothing. For example, 15 cached points shows a popup with 15 and
            // then asks VipController to reset the cached points.
            if (points != 0)
            {
                this.View.DisplayPopup(points);
                this.VipController.ResetCachedDailyPoints();
            }
        }
    }
}
