/*
 * Runs the VIP flow around VipStatusModel. Purchase requests go to PurchaseController at ruby
 * prices, confirmation signals add items to the point or subscription inventory, and activation
 * spends one item to raise points and level or to extend the subscription end time. Each change is
 * saved through VipService and then announced by signals. PostConstruct wires the listeners, and
 * RemoveBindings has to undo them. UpdateVipDailyPoints turns a daily streak award into point
 * packs.
 */
using jalnemex.core.pools;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.missions;
using jalnemex.strategy.purchases;
using jalnemex.strategy.purchases.controller;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.vip.controller;
using strange.extensions.signal.impl;
using System;
using jalnemex.core.repositories;
using jalnemex.strategy.currency;

namespace jalnemex.strategy.vip
{
    public class VipController
    {
        [Inject]
        public VipService VipService { get; set; }
        [Inject]
        public VipStatusModel VipStatusModel { get; set; }
        [Inject]
        public RequestVipPointsTypePurchaseSignal RequestVipPointsTypePurchaseSignal { get; set; }
        [Inject]
        public RequestVipSubscriptionTypePurchaseSignal RequestVipSubscriptionTypePurchaseSignal { get; set; }
        [Inject]
        public VipPointsTypeChangedSignal VipPointsTypeChangedSignal { get; set; }
        [Inject]
        public VipPointsTypeAddedSignal VipPointsTypeAddedSignal { get; set; }
        [Inject]
        public VipSubscriptionCountChangedSignal VipSubscriptionCountChangedSignal { get; set; }
        [Inject]
        public VipSubscriptionAddedSignal VipSubscriptionAddedSignal { get; set; }
        [Inject]
        public ActivateVipSubscriptionTypeSignal ActivateVipSubscriptionTypeSignal { get; set; }
        [Inject]
        public ActivateVipPointsTypeSignal ActivateVipPointsTypeSignal { get; set; }
        [Inject]
        public VipSubscriptionPuchaseConfirmedSignal VipSubscriptionPuchaseConfirmedSignal { get; set; }
        [Inject]
        public VipPointPuchaseConfirmedSignal VipPointPuchaseConfirmedSignal { get; set; }
        [Inject]
        public VipUpdateTimerSignal VipUpdateTimerSignal { get; set; }
        [Inject]
        public VipSubscriptionStateChangedSignal VipSubscriptionStateChangedSignal { get; set; }
        [Inject]
        public UIControllerNew UIController { get; set; }
        [Inject]
        public CollectorSetModel CollectorSetModel { get; set; }
        [Inject]
        public CalculateCollectorProducedAmountSignal CalculateCollectorProducedAmountSignal { get; set; }
        [Inject]
        public TutorialFinishedSignal TutorialFinishedSignal { get; set; }
        [Inject]
        public VipLevelUpSignal VipLevelUpSignal { get; set; }
        [Inject]
        public Tutorial Tutorial { get; set; }
        [Inject]
        public PurchaseController PurchaseController { get; set; }
        [Inject]
        public telemetry.Telemetry Telemetry { get; set; }
        [Inject]
        public IComponentRepository<CollectorMutableModel, int> CollectorMutableModels { get; set; }
        [Inject]
        public IReadOnlyRepository<VipPointsInfoImmutableModel> VipPointsInfoImmutableModels { get; set; }

        /// <summary>
        /// Runs after injection. Each listener added here has a matching removal in RemoveBindings,
        /// so a new one belongs in both.
        /// </summary>
        [PostConstruct]
        void PostConstruct()
        {
	        RequestVipPointsTypePurchaseSignal.AddListener(RequestVipPointsTypePurchase);
	        RequestVipSubscriptionTypePurchaseSignal.AddListener(RequestVipSubscriptionTypePurchase);
	        // These confirmation signals are the same ones handed to each Purchase built below,
	        // which links a request to the matching Add method.
	        VipSubscriptionPuchaseConfirmedSignal.AddListener(AddVipSubscriptionType);
	        VipPointPuchaseConfirmedSignal.AddListener(AddVipPointsType);
	        ActivateVipSubscriptionTypeSignal.AddListener(ActivateVipSubscriptionType);
	        ActivateVipPointsTypeSignal.AddListener(ActivateVipPointsType);
	        VipUpdateTimerSignal.AddListener(UpdateTimer);
        }

        public void RemoveBindings()
        {
	        RequestVipPointsTypePurchaseSignal.RemoveListener(RequestVipPointsTypePurchase);
	        RequestVipSubscriptionTypePurchaseSignal.RemoveListener(RequestVipSubscriptionTypePurchase);
	        VipSubscriptionPuchaseConfirmedSignal.RemoveListener(AddVipSubscriptionType);
	        VipPointPuchaseConfirmedSignal.RemoveListener(AddVipPointsType);
	        ActivateVipSubscriptionTypeSignal.RemoveListener(ActivateVipSubscriptionType);
	        ActivateVipPointsTypeSignal.RemoveListener(ActivateVipPointsType);
	        VipUpdateTimerSignal.RemoveListener(UpdateTimer);
        }

        /// <summary>
        /// The price comes from the pack's info entry, and the currency is always Ruby. The type
        /// travels with the purchase so the confirmation knows which pack to add.
        /// </summary>
        public void RequestVipPointsTypePurchase(VipPointType type)
        {
	        var price = VipService.GetVipPointsInfoDescription(type).Price;

	        Purchase purchase = new Purchase(CurrencyType.Ruby, price, VipPointPuchaseConfirmedSignal, type);
	        PurchaseController.Purchase(purchase);
        }

        public void RequestVipSubscriptionTypePurchase(VipSubscriptionType type)
        {
	        var price = VipService.GetSubscriptionPrice(type);

	        Purchase purchase = new Purchase(CurrencyType.Ruby, price, VipSubscriptionPuchaseConfirmedSignal, type);
	        PurchaseController.Purchase(purchase);
        }

        /// <summary>
        /// Between 24 and 48 hours after the last award the streak grows. Past 48 hours it first
        /// resets to 0 and then becomes 1. Under 24 hours nothing happens. Times are compared
        /// against local DateTime.Now.
        /// </summary>
        public void UpdateVipDailyPoints()
        {
            if (VipService.GetLastDailyBonusAwardTime().AddHours(48) < DateTime.Now)
                VipStatusModel.DayStreak = 0;

            if (VipService.GetLastDailyBonusAwardTime().AddHours(24) < DateTime.Now)
            {
		        VipStatusModel.DayStreak++;
                VipStatusModel.LastDailyBonusAwardTime = DateTime.Now;
                var dailyPointsLeft = VipService.GetDayPointsAmount(VipStatusModel.DayStreak);
		        VipStatusModel.CachedDailyPoints = dailyPointsLeft;

		        // The award is split into packs by walking the repository from last to first.
		        // Example: 250 points with Points 100, 50, 10 met in that order gives 2 packs of
		        // 100 with 50 left, then 1 pack of 50 with 0 left, then break. Larger packs go
		        // first only when the repository is in ascending Points order.
		        for (int i = VipPointsInfoImmutableModels.Count() - 1; i >= 0; i--)
		        {
			        VipPointsInfoImmutableModel infoImmutableModel = VipPointsInfoImmutableModels[i];

			        if (dailyPointsLeft != 0)
			        {
				        int remainsTheSame;
				        // DivRem returns the integer quotient, stored here as a float. The
				        // remainder carries on to the next entry. An entry with Points 0 throws
				        // DivideByZeroException.
				        float multiplier = Math.DivRem(dailyPointsLeft, infoImmutableModel.Points, out remainsTheSame); ;

				        dailyPointsLeft = remainsTheSame;

				        // A quotient of 0 means the pack is bigger than what is left, so it is
				        // skipped. Each added pack saves and dispatches on its own.
				        if (multiplier > 0)
					        AddVipPointsType(infoImmutableModel.VipPointType, (int) multiplier);
			        }
			        else
				        break;
		        }

		        // Points left after the first entry become no pack, yet CachedDailyPoints still
		        // holds the full amount. This save also stores the streak and timestamp when no
		        // pack was added.
		        VipService.Save();
	        }
        }

        /// <summary>
        /// This is the only place shown where the cached daily amount is cleared.
        /// </summary>
        public void ResetCachedDailyPoints()
        {
	        VipStatusModel.CachedDailyPoints = 0;
        }

        // buy
        public void AddVipPointsType(VipPointType type, int amount = 1)
        {
	        // A missing key starts at 0 so that the += below does not throw KeyNotFoundException.
	        if (!VipStatusModel.PointInventory.ContainsKey(type))
		        VipStatusModel.PointInventory.Add(type, 0);

	        VipStatusModel.PointInventory[type] += amount;

	        // The order is update, save, Added, Changed, telemetry, so listeners read an inventory
	        // that already includes the addition.
	        VipService.Save();

			VipPointsTypeAddedSignal.Dispatch(type);
			VipPointsTypeChangedSignal.Dispatch(type);
			Telemetry.VipPointsAdded(type);
        }

		/// <summary>
		/// A call with only a type binds to this overload, not to the one with a default amount, so
		/// changes to adding logic belong in both.
		/// </summary>
		public void AddVipPointsType(VipPointType type)
		{
			if (!VipStatusModel.PointInventory.ContainsKey(type))
				VipStatusModel.PointInventory.Add(type, 0);

			VipStatusModel.PointInventory[type]++;

			VipService.Save();

			VipPointsTypeAddedSignal.Dispatch(type);
			VipPointsTypeChangedSignal.Dispatch(type);
			Telemetry.VipPointsAdded(type);
		}

	    /// <summary>
	    /// Same steps as adding points: create the key at 0, increment, save, then dispatch Added
	    /// and CountChanged.
	    /// </summary>
	    public void AddVipSubscriptionType(VipSubscriptionType type)
	    {
		    if (!VipStatusModel.SubscriptionInventory.ContainsKey(type))
			    VipStatusModel.SubscriptionInventory.Add(type, 0);

		    VipStatusModel.SubscriptionInventory[type]++;

		    VipService.Save();

		    VipSubscriptionAddedSignal.Dispatch(type);
		    VipSubscriptionCountChangedSignal.Dispatch(type);
		    Telemetry.VipSubscriptionAdded(type);
	    }

		// activate
	    public void ActivateVipSubscriptionType(VipSubscriptionType type)
	    {
		    // Does nothing when none of this type is held. The hours come from the subscription's
		    // info entry.
		    if (VipService.GetSubscriptionInventoryAmount(type) > 0)
		    {
				float timeInHours  = VipService.GetSubscriptionInfoDescription(type).TimeInHours;

			    // With no active subscription, collectors are told to recalculate while the state
			    // still reads as inactive. The end time then restarts from now, so a lapsed end is
			    // not extended from the past. Example: it expired yesterday and a 24-hour item now
			    // ends 24 hours from now. While active, hours stack on the current end.
			    if (!VipService.IsVipSubscriptionActive())
			    {
				    //  mines update to full vip
				    for (int i = 0; i < CollectorMutableModels.Count(); i++)
				    {
						CollectorMutableModel model = CollectorMutableModels[i];
					    CalculateCollectorProducedAmountSignal.Dispatch(model.BuildingID);
				    }
				    VipStatusModel.SubscriptionEndTime = DateTime.Now;
			    }

			    VipStatusModel.SubscriptionEndTime = VipStatusModel.SubscriptionEndTime.AddHours(timeInHours);

			    // The indexer throws KeyNotFoundException if SubscriptionInventory has no entry
			    // for this type.
			    VipStatusModel.SubscriptionInventory[type]--;

			    // Flips Active on and dispatches the state change if this activation started the
			    // subscription.
			    UpdateTimer();

			    VipService.Save();
			    VipSubscriptionCountChangedSignal.Dispatch(type);
		    }
	    }

	    public void ActivateVipPointsType(VipPointType type)
	    {
		    if (VipService.GetVipPointInventoryAmount(type) > 0)
		    {
			    VipPointsInfoImmutableModel infoImmutableModel = VipService.GetVipPointsInfoDescription(type);

			    VipStatusModel.CurrentPoints += infoImmutableModel.Points;

			    var newLevel = VipService.GetVipLevel(VipStatusModel.CurrentPoints);
			    // On a level change, collectors recalculate before Level is stored. During the
			    // tutorial only the signal fires and no level-up screen is shown.
			    if (VipStatusModel.Level != newLevel)
			    {
				    //  mines update
				    for (int i = 0; i < CollectorMutableModels.Count(); i++)
				    {
					    CollectorMutableModel model = CollectorMutableModels[i];
					    CalculateCollectorProducedAmountSignal.Dispatch(model.BuildingID);
				    }

				    if (!Tutorial.Active)
					    LevelChanged(newLevel);
				    else
					    VipLevelUpSignal.Dispatch(newLevel);
			    }

			    // Level is assigned after the dispatch, so VipLevelUpSignal listeners still see
			    // the old VipStatusModel.Level and get the new one as the argument.
			    VipStatusModel.Level = newLevel;
			    VipStatusModel.PointInventory[type]--;

			    VipService.Save();
			    VipPointsTypeChangedSignal.Dispatch(type);
		    }
	    }

		/// <summary>
		/// Used outside the tutorial: it dispatches the level and opens the VipLevelUp screen.
		/// </summary>
		public void LevelChanged(int level)
		{
			VipLevelUpSignal.Dispatch(level);
			UIController.Show(UserInterfaceStateType.VipLevelUp);
		}

	    /// <summary>
	    /// Syncs the Active flag with VipService and signals only on a transition in either
	    /// direction, so repeated calls in the same state are silent.
	    /// </summary>
	    public void UpdateTimer()
	    {
		    bool stateChanged = false;

		    if (VipService.IsVipSubscriptionActive() && !VipStatusModel.Active)
		    {
			    stateChanged = true;
			    VipStatusModel.Active = true;
		    }

		    if (!VipService.IsVipSubscriptionActive() && VipStatusModel.Active)
		    {
			    stateChanged = true;
			    VipStatusModel.Active = false;
		    }

		    if (stateChanged)
			    VipSubscriptionStateChangedSignal.Dispatch();
	    }
    }
}
