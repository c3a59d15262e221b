/*
 * Populates the VIP home window from VipService on registration: level, total points, streak,
 * subscription time left, next daily points and the progress bar. It then builds the level list
 * and activates the VIP special-offer type. Update refreshes only the time-left text, throttled by
 * StateUpdateDeltaTime. Level info panels are subscribed when they become visible and unsubscribed
 * when they become invisible, and a panel click dispatches VipLevelSelectedSignal. The buttons
 * open purchase UI states, hide the window, or open the special-offers window.
 */
using jalnemex.strategy.services;
using jalnemex.strategy.vip;
using strange.framework.api;
using jalnemex.strategy.specialOffers;
using UnityEngine;
using jalnemex.core.ui;
using jalnemex.strategy.localization;

namespace jalnemex.strategy.scene.userInterface
{
    public class VipHomeMediator : UIMediator
	{
		[Inject]
		public VipHomeView View {set; get;}
        [Inject]
        public VipService VipService { get; set; }
        [Inject]
        public VipStatusModel VipStatusModel { get; set; }
        [Inject]
        public UIControllerNew UIController { get; set; }
        [Inject]
        public TimeViewExtension TimeViewExtension { get; set; }
        [Inject]
        public Selection Selection { get; set; }
        [Inject]
        public SpecialOffersService SpecialOffersService { get; set; }
        [Inject]
        public LocalizationModel LocalizationModel { get; set; }
        [Inject]
        public VipLevelSelectedSignal VipLevelSelectedSignal { get; set; }
        [Inject]
        public jalnemex.core.pools.IResourceProvider ResourceProvider { get; set; }
        
        /// <summary>
        /// Starts at 0, so the first Update once Time.time is positive refreshes at once, and later
        /// refreshes follow every 0.5 seconds by default.
        /// </summary>
        protected float TimeNextUpdate;
        public float StateUpdateDeltaTime = 0.5f;

        void Update()
        {
            if (Time.time > TimeNextUpdate)
            {
                TimeNextUpdate = Time.time + StateUpdateDeltaTime;
                // An active subscription shows the remaining timespan through DisplayTime;
                // otherwise the literal "Inactive" is shown. The same active flag is passed as the
                // second argument.
                View.SetTimeLeft(VipService.IsVipSubscriptionActive() == true ? TimeViewExtension.DisplayTime(VipService.GetVipTimespanLeft(), 3, false, false) : "Inactive", VipService.IsVipSubscriptionActive());
            }
        }

        public override void OnRegister()
        {
            View.VisibleEvent += HandleVisibleEvent;
            View.InvisibleEvent += HandleInvisibleEvent;
            View.CloseButtonClicked += HandleCloseButtonClicked;
            View.AddButtonClicked += HandleAddButtonClicked;
            View.ActivateButtonClicked += HandleActivateButtonClicked;
            View.GetMoreButtonClicked += HandleGetMoreButtonClicked;

            View.SetLevel(VipService.GetVipLevel());
            View.SetTotalPoints(VipService.GetTotalPoints());
            // Singular only for exactly 1, so a streak of 1 gives "1 Day" and 0 or 5 give "0 Days"
            // and "5 Days".
            View.SetStreak(string.Format(VipService.GetStreak() == 1 ? "{0} Day" : "{0} Days", VipService.GetStreak()));
            View.SetTimeLeft(VipService.IsVipSubscriptionActive() == true ? TimeViewExtension.DisplayTime(VipService.GetVipTimespanLeft(), 3, false, false) : "Inactive", VipService.IsVipSubscriptionActive());
            View.SetDayPoints(VipService.GetNextStreakPointsAmount());

            int level = VipService.GetVipLevel();
            int nextLevel = level + 1;
            string levelText = string.Format("VIP {0}", level);
            string nextLevelText = string.Format("VIP {0}", nextLevel);
            string minPointsText = string.Format("({0})", VipService.GetPointsNeededForLevel(level).ToSpaceString());
            string maxPointsText = string.Format("({0})", VipService.GetPointsNeededForLevel(nextLevel).ToSpaceString());
            // This is progress between the current and next level thresholds. For example, with
            // thresholds 1000 and 2500 and 1600 points, (1600-1000)/1500 = 0.4. Equal thresholds
            // would make this float division yield infinity or NaN instead of throwing.
            float normalizedFill = (VipService.GetTotalPoints() - VipService.GetPointsNeededForLevel(level)) / (float)(VipService.GetPointsNeededForLevel(nextLevel) - VipService.GetPointsNeededForLevel(level));
            View.UpdateTopPanel(
                LocalizationModel.GetLocalizedValue(LocalizationTermType.VipHomeDescription),
                minPointsText,
                maxPointsText,
                levelText,
                nextLevelText,
                VipService.GetTotalPoints().ToSpaceString(),
                normalizedFill
            );

            View.Initialize(ResourceProvider, VipService.GetVipLevel());

            SpecialOffersService.ActivateType(SpecialOfferType.Vip);


            // Called last, after the view has been filled and the offer type activated.
            base.OnRegister();
        }

        public override void OnRemove()
        {
            View.CloseButtonClicked -= HandleCloseButtonClicked;
            View.AddButtonClicked -= HandleAddButtonClicked;
            View.ActivateButtonClicked -= HandleActivateButtonClicked;
            View.GetMoreButtonClicked -= HandleGetMoreButtonClicked;
            View.VisibleEvent -= HandleVisibleEvent;
            View.InvisibleEvent -= HandleInvisibleEvent;

            base.OnRemove();
        }

        /// <summary>
        /// id serves as both the displayed level and the check against the current VIP level for
        /// highlighting. Pairing this with HandleInvisibleEvent keeps one Clicked subscription per
        /// visible period.
        /// </summary>
        void HandleVisibleEvent(VipInfoIconPanel panel, int id)
        {
            panel.SetLevel(id);
            panel.HighlightLevel(id == VipService.GetVipLevel());
            panel.Clicked += HandleVipLevelInfoClicked;
        }

        void HandleInvisibleEvent(VipInfoIconPanel panel)
        {
            panel.Clicked -= HandleVipLevelInfoClicked;
        }

        void HandleCloseButtonClicked()
        {
            UIController.Hide(UserInterfaceStateType.VipHome);
        }

        void HandleAddButtonClicked()
        {
            // The purchase flag is cleared before the point-purchase state is shown.
            VipStatusModel.VipPurchaseActive = false;
            UIController.Show(UserInterfaceStateType.VipPointPurchase);
        }

        void HandleActivateButtonClicked()
        {          
            UIController.Show(UserInterfaceStateType.VipSubscriptionPurchase);
        }

        void HandleGetMoreButtonClicked()
        {
            SpecialOffersService.OpenWindow(false);
        }

        void HandleVipLevelInfoClicked(int level)
        {
            VipLevelSelectedSignal.Dispatch(level);
        }
    }
}
