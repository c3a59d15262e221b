namespace jalnemex.strategy.telemetry {
    /// <summary>
    /// Startup is pinned to 1 and the rest count up in order, so inserting a member shifts every
    /// later value. Append new events at the end.
    /// </summary>
    public enum TelemetryEvent {
        /// <summary>
        /// Unknown event
        /// </summary>
        Unknown=0,
        /// <summary>
        /// Startup
        /// </summary>
        Startup = 1,

        /// <summary>
        /// Upgrade building
        /// </summary>
        UpgradeBuilding,

        /// <summary>
        /// Build building
        /// </summary>
        BuyBuilding,

        /// <summary>
        /// Buy diamonds
        /// </summary>
        BuyGemPack,

        /// <summary>
        /// Buy shield
        /// </summary>
        BuyShield,

        /// <summary>
        /// Singleplayer battle started
        /// </summary>
        AttackSinglePlayer,

        /// <summary>
        /// Multiplayer battle started
        /// </summary>
        AttackMultiplayer,
        
        /// <summary>
        /// Look for opponent
        /// </summary>
        LookForOpponent,

        /// <summary>
        /// Upgrade troop
        /// </summary>
        UpgradeTroop,

        /// <summary>
        /// Train troop
        /// </summary>
        TrainTroop,

        /// <summary>
        /// Boosting troop training time
        /// </summary>
        BoostTroops,

        /// <summary>
        /// Using diamonds to finish task (troops/building before time)
        /// </summary>
        GemsTroopFinish,

        /// <summary>
        /// Boosting resources
        /// </summary>
        BoostResources,

        /// <summary>
        /// When player starts collecting resources
        /// </summary>
        ResourcesCollected,

        /// <summary>
        /// When player finishes task with diamonds
        /// </summary>
        GemsSpeedup,

        /// <summary>
        /// This is an alias with GemsSpeedup's value, 15, not a separate event, and
        /// GemsResourcePurchase then takes 16. ToString on 15 may yield either name.
        /// </summary>
        ResearchGemsSpeedup = GemsSpeedup,

        /// <summary>
        /// Buying resources by using diamonds
        /// </summary>
        GemsResourcePurchase,

        /// <summary>
        /// When player buys a SpecialOffer
        /// </summary>
        SpecialOfferBought,

        /// <summary>
        /// When player buys speedup tokens
        /// </summary>
        BuySpeedupToken,

        /// <summary>
        /// When player uses any speedup token
        /// </summary>
        UseSpeedupToken,

        /// <summary>
        /// Researching is started
        /// </summary>
        ResearchStart,

        /// <summary>
        /// Quest completed
        /// </summary>
        QuestCompleted,

        /// <summary>
        /// Vip points are added
        /// </summary>
        VipPointsAdded,

        /// <summary>
        /// Members without summaries still continue the count: VipSubscriptionAdded is 23.
        /// </summary>
        VipSubscriptionAdded,

        DailyStarted,

        StashItemUsed,
        
        WindowOpened,

        InstantUpgrade,
        
        UpgradeStarted,
        
        EndSinglePlayer,
        
        EndMultiplayer,

        AppLostFocus,

        /// <summary>
        /// This is the last member, with value 32. New events go after it so earlier values stay
        /// fixed.
        /// </summary>
        SpecialOfferStarted
    }
}
