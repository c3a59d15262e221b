/*
 * Each public event method packs its arguments into an int array, with enums cast to their numeric
 * values, and a string array, then calls Add. Add stamps the record with UTC milliseconds and a
 * snapshot of currencies, experience, trophies, headquarters level, play time and free builders,
 * then appends it to Records. Add also posts when the configured delay has passed since lastPost.
 * Post restarts that clock and asks HttpService for the telemetry request. Every injected model
 * must be set before the first event, since Add reads all of them.
 */
using System;
using System.Collections.Generic;
using jalnemex.strategy.config;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.experience;
using jalnemex.strategy.http;
using jalnemex.strategy.missions;
using jalnemex.strategy.player;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.shield;
using jalnemex.strategy.speedUpToken;
using jalnemex.strategy.vip;

namespace jalnemex.strategy.telemetry
{
    /// <summary>
    /// Collects telemetry events as records, each with a snapshot of the player's state, until
    /// HttpTelemetryCommand sends and clears them. Records are posted once TelemetryDelay seconds
    /// have passed since the last post, and on Post.
    /// </summary>
    public class Telemetry
    {
        [Inject] public Config Config { get; set; }
        [Inject] public HttpService HttpService { get; set; }
        [Inject] public ApplicationModel ApplicationModel { get; set; }
        [Inject] public CurrencySetModel CurrencySetModel { get; set; }
        [Inject] public ExperienceSetModel ExperienceSetModel { get; set; }
        [Inject] public PlayerModel PlayerModel { get; set; }
        [Inject] public EntitySetModel EntitySetModel { get; set; }
        [Inject] public BuilderService BuilderService { get; set; }

        /// <summary>
        /// This is the Unix epoch in UTC. Add subtracts it from UtcNow to get milliseconds since
        /// 1970, so record dates do not depend on the device time zone.
        /// </summary>
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// This is local time and is only ever compared with DateTime.Now. Because it starts at
        /// construction, the first timed post needs one full delay after the object is created.
        /// </summary>
        private DateTime lastPost = DateTime.Now;

        public List<TelemetryRecord> Records { get; private set; }

        public Telemetry()
        {
            Records = new List<TelemetryRecord>();
        }

        /// <summary>
        /// Asks the HTTP service for a "telemetry" request, which sends the collected records.
        /// </summary>
        public void Post()
        {
            // Both the timed path and the explicit path come through here, so either one restarts
            // the delay.
            lastPost = DateTime.Now;
            HttpService.Request("telemetry");
        }

        public void EventUpgradeBuilding(EntityType type, int level)
        {
            Add(TelemetryEvent.UpgradeBuilding, new[] { (int)type, level });
        }

        public void EventBuyBuilding(EntityType type)
        {
            Add(TelemetryEvent.BuyBuilding, new[] { (int)type });
        }

        public void EventBuyBuilding(int entityID)
        {
            // Resolves the entity's type by ID and records the same event as the type overload.
            EventBuyBuilding(EntitySetModel.GetEntityModelByID(entityID).Type);
        }

        public void EventBuyGemPack(string productId, string orderId = null)
        {
            // orderId defaults to null, so the second string may be null.
            Add(TelemetryEvent.BuyGemPack, null, new[] { productId, orderId });
        }

        public void EventBuyShield(ShieldType type)
        {
            Add(TelemetryEvent.BuyShield, new[] { (int)type });
        }

        public void EventAttackSinglePlayer(BattleModel battle)
        {
            // The numbers are the victory as 1 or 0, the earned stars, then the destroyed
            // percentage. The int casts drop any fraction.
            Add(TelemetryEvent.AttackSinglePlayer,
                new[] { battle.Victory ? 1 : 0, (int)battle.EarnedStars, (int)battle.DestroyedBuildingPercentage },
                new[] { battle.Name });
        }

        public void EventLookForOpponent()
        {
            // This event has no numbers or strings, so both arrays in the record stay null.
            Add(TelemetryEvent.LookForOpponent);
        }

        public void EventUpgradeTroop(EntityType type, int level)
        {
            Add(TelemetryEvent.UpgradeTroop, new[] { (int)type, level });
        }

        public void EventTrainTroop(EntityType type, int amount)
        {
            Add(TelemetryEvent.TrainTroop, new[] { (int)type, amount });
        }

        public void EventBoostTroops()
        {
            Add(TelemetryEvent.BoostTroops);
        }

        public void EventGemsTroopFinish(int gems)
        {
            Add(TelemetryEvent.GemsTroopFinish, new[] { gems });
        }

        public void EventResourcesCollected(CurrencyType currencyType)
        {
            Add(TelemetryEvent.ResourcesCollected, new[] { (int)currencyType });
        }

        public void EventGemsSpeedup(EntityType type, int secondsLeft, int gems)
        {
            Add(TelemetryEvent.GemsSpeedup, new[] { (int)type, secondsLeft, gems });
        }

        public void EventResearchGemsSpeedup(int researchType, int entityID, int secondsLeft, int gems)
        {
            // researchType arrives already as an int, unlike StartResearch, which casts its
            // ResearchType.
            Add(TelemetryEvent.ResearchGemsSpeedup, new[] { researchType, entityID, secondsLeft, gems });
        }

        public void EventGemsResourcePurchase(CurrencyType currencyType, int amount, int gems)
        {
            Add(TelemetryEvent.GemsResourcePurchase, new[] { (int)currencyType, amount, gems });
        }

        public void SpecialOfferBought(string productId, string orderId)
        {
            Add(TelemetryEvent.SpecialOfferBought, null, new[] { productId, orderId });
        }

        public void SpecialOfferStarted(string storeIdentifier)
        {
            Add(TelemetryEvent.SpecialOfferStarted, null, new[] { storeIdentifier });
        }

        public void BuySpeedupToken(SpeedUpTokenType type, int price)
        {
            Add(TelemetryEvent.BuySpeedupToken, new[] { (int)type, price });
        }

        public void UseSpeedupToken(SpeedUpTokenType type, SpeedUpTargetType target)
        {
            Add(TelemetryEvent.UseSpeedupToken, new[] { (int)type, (int)target });
        }

        public void StartResearch(ResearchType type, int entityID)
        {
            Add(TelemetryEvent.ResearchStart, new[] { (int)type, entityID });
        }

        public void QuestCompleted(string questId)
        {
            Add(TelemetryEvent.QuestCompleted, null, new[] { questId });
        }

        public void DailyStarted(string taskId, QuestType questType)
        {
            // The quest type goes in the numbers and the task id goes in the strings.
            Add(TelemetryEvent.DailyStarted, new[] { (int)questType }, new[] { taskId });
        }

        public void VipPointsAdded(VipPointType type)
        {
            Add(TelemetryEvent.VipPointsAdded, new[] { (int)type });
        }

        public void VipSubscriptionAdded(VipSubscriptionType type)
        {
            Add(TelemetryEvent.VipSubscriptionAdded, new[] { (int)type });
        }

        public void StashItemUsed(CurrencyType currencyType, int amount)
        {
            Add(TelemetryEvent.StashItemUsed, new[] { (int)currencyType, amount });
        }

        public void WindowOpened(UserInterfaceStateType state, string detail)
        {
            // The state is sent both as its number and as its enum name. The detail may be null.
            Add(TelemetryEvent.WindowOpened, new[] { (int)state }, new[] { state.ToString(), detail });
        }

        public void InstantUpgrade(EntityType type, int level)
        {
            Add(TelemetryEvent.InstantUpgrade, new[] { (int)type, level });
        }

        public void UpgradeStarted(EntityType type, int level)
        {
            Add(TelemetryEvent.UpgradeStarted, new[] { (int)type, level });
        }

        public void AppLostFocus()
        {
            Add(TelemetryEvent.AppLostFocus);
        }

        /// <summary>
        /// Callers that pass nothing leave Numbers and Strings null rather than empty.
        /// </summary>
        private void Add(TelemetryEvent type, int[] numbers = null, string[] strings = null)
        {
            // Every value is read at the moment of the event, so each record shows the player's
            // state when the event happened, not when it is posted.
            Records.Add(new TelemetryRecord
            {
                Type = type,
                Date = (long)(DateTime.UtcNow - Epoch).TotalMilliseconds,
                Gold = CurrencySetModel.GetCurrencyAmount(CurrencyType.Gold),
                Water = CurrencySetModel.GetCurrencyAmount(CurrencyType.Water),
                Ruby = CurrencySetModel.GetCurrencyAmount(CurrencyType.Ruby),
                Xp = ExperienceSetModel.Experience,
                Trophies = PlayerModel.League.Trophies,
                HqLevel = EntitySetModel.GetEntityInstanceLevel(EntityType.Headquarters),
                Lifetime = ApplicationModel.GameplayTimeInSeconds,
                FreeBuilders = BuilderService.GetFreeBuilderCount(),
                Numbers = numbers,
                Strings = strings
            });

            // Collected records go out once the collection timeout has passed.
            if ((DateTime.Now - lastPost).TotalSeconds >= Config.Network.TelemetryDelay)
            {
                // The new record is already in Records, so it goes out in this post. With
                // TelemetryDelay 30 and the last post 31 s ago, this call posts, and the next
                // timed post waits another 30 s.
                Post();
            }
        }
    }
}
