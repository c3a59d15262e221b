/*
 * Keeps the catalogue of timed special offers. AddOffer turns each JSON offer into a SpecialOffer
 * in SpecialOffersModel.Dictionary and reconciles its expiry with the per-player record in
 * PlayerService.Model.SpecialOffers. Load rebuilds the dictionary from the local cache and Save
 * writes it back. OpenWindow copies active offers into ShowList for display, while UpdateTime and
 * UpdateTimings drop expired ones. Non-General offers start inactive and are switched on by
 * ActivateType behind several cooldowns, and OfferBought hands out an offer's contents and then
 * removes that offer from every list.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.serialization.universal;
using jalnemex.core.commerce;
using jalnemex.strategy.config;
using jalnemex.strategy.currency;
using jalnemex.strategy.currency.controller;
using jalnemex.strategy.http;
using jalnemex.strategy.missions;
using jalnemex.strategy.player;
using jalnemex.strategy.playerStash;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.speedUpToken;
using jalnemex.strategy.telemetry;
using jalnemex.strategy.vip;
using JetBrains.Annotations;
using LitJson;

namespace jalnemex.strategy.specialOffers
{
    [UsedImplicitly]
    public class SpecialOffersService
    {
        /// <summary>
        /// In-memory cooldown that ActivateType checks for every type. It starts at construction
        /// time, so the first activation gets through, and it is not saved, so each new service
        /// instance starts over.
        /// </summary>
        private DateTime _nextSuperSpecialOffer = DateTime.Now;
        [Inject] public Tutorial Tutorial { get; set; }
        [Inject] public ApplicationModel ApplicationModel { get; set; }
        [Inject] public PlayerService PlayerService { get; set; }
        [Inject] public Config Config { get; set; }
        [Inject] public SpecialOffersModel SpecialOffersModel { get; set; }
        [Inject] public ResourceLoaderService ResourceLoaderService { get; set; }
        [Inject] public ResourceSaverService ResourceSaverService { get; set; }
        [Inject] public UIControllerNew UIController { get; set; }
        [Inject] public HttpService HttpService { get; set; }
        [Inject] public SpecialOfferBought SpecialOfferBought { get; set; }
        [Inject] public StashController StashController { get; set; }
        [Inject] public VipController VipController { get; set; }
        [Inject] public SpecializedOfferActivatedSignal SpecializedOfferActivatedSignal { get; set; }
        [Inject] public telemetry.Telemetry Telemetry { get; set; }

        /// <summary>
        /// Fills LocalizedPrice for each offer from the store products already fetched. An offer
        /// with no fetched product shows "Loading" and triggers a details request, so a later call
        /// can pick up the real price. Does nothing while Dictionary is null.
        /// </summary>
        public void UpdatedLocalizedPrices()
        {
            if (SpecialOffersModel.Dictionary != null)
            {
                foreach (var offer in SpecialOffersModel.Dictionary)
                {
                    InAppPurchaseController.FetchedProducts.TryGetValue(
                        offer.Value.StoreIdentifier,
                        out var product
                    );
                    if (product == null)
                    {
                        InAppPurchaseController.GetProductDetails(offer.Value.StoreIdentifier);
                    }

                    offer.Value.LocalizedPrice =
                        product != null ? product.PriceText : "Loading";
                }
            }
        }

        public void Load()
        {
            // The dictionary is replaced before reading, so an empty cache leaves no offers rather
            // than stale ones.
            SpecialOffersModel.Dictionary = new Dictionary<string, SpecialOffer>();
            var serialized = ResourceLoaderService.LoadFile(strings.ResourceType.SpecialOffersCache);
            if (serialized.Length == 0)
            {
                return;
            }

            // The cache must hold an "Offers" array and a "PingTime" value; a missing or
            // unparsable value throws here.
            var data = JsonMapper.ToObject(serialized);

            var offers = data["Offers"];
            SpecialOffersModel.PingTime = Convert.ToDateTime($"{data["PingTime"]}");

            for (var i = 0; i < offers.Count; i++)
            {
                // Cached entries go through the same AddOffer path as fresh data, so each expiry
                // is checked again against the player's saved record.
                AddOffer(offers[i]);
            }

            // Clearing Seen lets ShowSpecialOfferSessionDelay open the window again this session.
            SpecialOffersModel.Seen = false;

            UpdatedLocalizedPrices();
        }

        /// <summary>
        /// Writes the whole model to the special offers cache that Load reads back.
        /// </summary>
        public void Save()
        {
            var serialized = SpecialOffersSerializer.Serialize(SpecialOffersModel);
            ResourceSaverService.SaverFileString(strings.ResourceType.SpecialOffersCache, serialized);
        }

        /// <summary>
        /// Prunes ShowList only, and offers stay in Dictionary. Walking backwards keeps the
        /// remaining indices valid after RemoveAt.
        /// </summary>
        public void UpdateTimings()
        {
            for (var i = SpecialOffersModel.ShowList.Count - 1; i >= 0; i--)
            {
                var offer = SpecialOffersModel.ShowList[i];
                UpdateOffer(offer);
                if (!offer.Active)
                {
                    SpecialOffersModel.ShowList.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Only ever deactivates. With under one second left (for example ValidUntil 0.4 s ahead,
        /// or already past) the offer is marked inactive; otherwise it is left unchanged.
        /// </summary>
        public void UpdateOffer(SpecialOffer offer)
        {
            var timePassed = (offer.ValidUntil - DateTime.Now).TotalSeconds;
            if (timePassed < 1)
            {
                offer.Active = false;
                return;
            }
        }

        /// <summary>
        /// Reflects ShowList only, so it is true only after OpenWindow has filled the list and
        /// UpdateTimings has not emptied it.
        /// </summary>
        public bool IsAnyOfferActive()
        {
            return SpecialOffersModel.ShowList.Count > 0;
        }

        /// <summary>
        /// Returns the active offer that ends first, or null when none is active. On equal
        /// ValidUntil the offer met first in dictionary order wins, because the test is strict.
        /// </summary>
        public SpecialOffer GetOfferByShortestDuration()
        {
            var until = DateTime.MaxValue;
            SpecialOffer specialOffer = null;
            foreach (KeyValuePair<string, SpecialOffer> entry in SpecialOffersModel.Dictionary)
            {
                var offer = entry.Value;

                if (!offer.Active) continue;

                if (offer.ValidUntil < until)
                {
                    until = offer.ValidUntil;
                    specialOffer = offer;
                }
            }

            return specialOffer;
        }

        public void UpdateTime()
        {
            // The values are copied first because Remove edits Dictionary, and editing a
            // Dictionary while enumerating it throws.
            var backupDictionary = new List<SpecialOffer>(SpecialOffersModel.Dictionary.Values);
            for (int i = 0; i < backupDictionary.Count; i++)
            {
                var offer = backupDictionary[i];
                if (!offer.Active) continue;

                // Inactive offers were skipped above, so only active offers whose time has run out
                // are removed here.
                if ((offer.ValidUntil - DateTime.Now).TotalSeconds <= 0.0f)
                {
                    Remove(offer);
                }
            }
        }

        /// <summary>
        /// Deletes the offer from the catalogue, the display list and the player's saved expiry.
        /// With the saved record gone, a later AddOffer for the same ID with a future ValidUntil
        /// treats it as new and activates it again.
        /// </summary>
        private void Remove(SpecialOffer offer)
        {
            if (SpecialOffersModel.Dictionary.ContainsKey(offer.ID))
            {
                SpecialOffersModel.Dictionary.Remove(offer.ID);
            }

            if (SpecialOffersModel.ShowList.Contains(offer))
            {
                SpecialOffersModel.ShowList.Remove(offer);
            }

            PlayerService.Model.SpecialOffers.Remove(offer.ID);
        }

        public void OpenWindow(bool ignoreSuperSpecial = false)
        {
            // ShowList is rebuilt from scratch out of the active offers; with ignoreSuperSpecial
            // set, only General offers qualify.
            SpecialOffersModel.ShowList.Clear();

            foreach (KeyValuePair<string, SpecialOffer> entry in SpecialOffersModel.Dictionary)
            {
                if (entry.Value.Active)
                {
                    if(ignoreSuperSpecial && entry.Value.Type != SpecialOfferType.General)
                        continue;
                    
                    SpecialOffersModel.ShowList.Add(entry.Value);
                }
            }

            // Orders the list so the offer that ends soonest comes first.
            SpecialOffersModel.ShowList.Sort((a, b) => a.ValidUntil < b.ValidUntil ? -1 : 1);
            // The window opens and Seen is set only if at least one offer qualified; otherwise
            // nothing is shown and Seen keeps its value.
            if (SpecialOffersModel.ShowList.Count > 0)
            {
                UIController.Show(UserInterfaceStateType.SpecialOffers);
                SpecialOffersModel.Seen = true;
            }
        }

        [Inject] public SpeedUpTokenService SpeedUpTokenService { get; set; }
        [Inject] public EnumParser EnumParser { get; set; }
        [Inject] public CurrencyIncreaseAmountSignal CurrencyIncreaseAmountSignal { get; set; }
        [Inject] public InAppPurchaseController InAppPurchaseController { get; set; }


        /// <summary>
        /// Does nothing when no offer matches productId. Otherwise it grants speed-up tokens and
        /// VIP points by type name, raises Gold, Ruby and Water, and adds stash items. It then
        /// shows the success screen, signals the purchase and removes the offer so it can no longer
        /// be shown or bought.
        /// </summary>
        public void OfferBought(string productId)
        {
            SpecialOffer offer = SpecialOffersModel.GetSpecialOffer(productId);
            if (offer != null)
            {
                int gems = offer.Offers.Gems;
                int water = offer.Offers.Water;
                int gold = offer.Offers.Gold;
                Dictionary<string, int> speedups = offer.Offers.Speedups;
                Dictionary<string, int> vipPoints = offer.Offers.VipPoints;
                List<StashItem> stashItems = offer.Offers.StashItems;

                //give player speedups
                foreach (KeyValuePair<string, int> entry in speedups)
                {
                    var key = entry.Key;
                    var add = entry.Value;

                    // Each key is parsed as a SpeedUpTokenType name and its value is the number of
                    // tokens added.
                    var type = EnumParser.GetEnumElementFromName<SpeedUpTokenType>(key);
                    SpeedUpTokenService.AddTokens(type, add);
                }

                //give player vip points
                foreach (KeyValuePair<string, int> entry in vipPoints)
                {
                    var key = entry.Key;
                    var add = entry.Value;

                    var type = EnumParser.GetEnumElementFromName<VipPointType>(key);
                    VipController.AddVipPointsType(type, add);
                }

                CurrencyIncreaseAmountSignal.Dispatch(CurrencyType.Gold, gold);
                // The offer's Gems amount is paid out as the Ruby currency.
                CurrencyIncreaseAmountSignal.Dispatch(CurrencyType.Ruby, gems);
                CurrencyIncreaseAmountSignal.Dispatch(CurrencyType.Water, water);

                for (int i = 0; i < stashItems.Count; i++)
                {
                    var stashItem = stashItems[i];
                    // Custom stash items carry their own currency and value; other types are added
                    // by type and amount alone.
                    if (stashItem.Type == StashType.Custom)
                    {
                        StashController.AddStashItem(stashItem.Currency, stashItem.Value, stashItem.Amount);
                    }
                    else
                    {
                        StashController.AddStashItem(stashItem.Type, stashItem.Amount);
                    }
                }

                UIController.Show(UserInterfaceStateType.PurchaseSuccess);
                SpecialOfferBought.Dispatch(productId);

                Remove(offer);
            }
        }

        /// <summary>
        /// Builds a SpecialOffer from one JSON entry and stores it under its ID, replacing any
        /// existing offer with that ID.
        /// </summary>
        public void AddOffer(JsonData data)
        {
            var id = $"{data["ID"]}";
            var offerData = data["Offers"];

            var keys = offerData.Keys;

            // SortingOrder records the content categories in the order their keys appear in the
            // JSON.
            SpecialOfferTypes types = new SpecialOfferTypes {SortingOrder = new List<string>()};


            foreach (var key in keys)
            {
                // Unknown keys are ignored. Gold, Water and Gems must parse as integers, or
                // int.Parse throws.
                switch (key)
                {
                    case "Gold":
                        types.Gold = int.Parse($"{offerData[key]}");
                        break;
                    case "Water":
                        types.Water = int.Parse($"{offerData[key]}");
                        break;
                    case "Gems":
                        types.Gems = int.Parse($"{offerData[key]}");
                        break;
                    case "Speedups":
                        SpecialOffersSerializer.Deserialize(offerData[key], types.Speedups);
                        types.SortingOrder.Add("SpeedTokens");
                        break;
                    case "StashInventory":
                        SpecialOffersSerializer.Deserialize(offerData[key], types.StashItems);
                        types.SortingOrder.Add("Stash");
                        break;
                    case "VipPointInventory":
                        SpecialOffersSerializer.Deserialize(offerData[key], types.VipPoints);
                        types.SortingOrder.Add("VipPoints");
                        break;
                    case "VipSubscription":
                        SpecialOffersSerializer.Deserialize(offerData[key], types.VipSubscriptions);
                        types.SortingOrder.Add("VipSubscriptions");
                        break;
                }
                // The three resource keys share one "Resources" entry, placed where the first of
                // them appears. For keys Speedups, Gold, Water the order is SpeedTokens,
                // Resources.
                switch (key)
                {
                    case "Gold":
                    case "Water":
                    case "Gems":
                        if (!types.SortingOrder.Contains("Resources"))
                        {
                            types.SortingOrder.Add("Resources");
                        }
                        break;
                }
            }

            // A missing Type means General, while an unknown Type or Theme name makes Enum.Parse
            // throw. ValidUntil is converted to local time and defaults to now. StoreIdentifier is
            // the application identifier, a dot and the ID, e.g. "app.id.offer1".
            var offer = new SpecialOffer
            {
                ID = id,
                Type = data.Keys.Contains("Type") ? (SpecialOfferType) Enum.Parse(typeof(SpecialOfferType), $"{data["Type"]}") : SpecialOfferType.General,
                Title = $"{data["Title"]}",
                Subtitle = $"{data["Subtitle"]}",
                Subtitle2 = $"{data["Subtitle2"]}",
                ImageUrl = $"{data["ImageUrl"]}",
                ImageUrlSmall = $"{data["ImageUrlSmall"]}",
                Discount = $"{data["Discount"]}",
                ValidUntil = data.Keys.Contains("ValidUntil") ? Convert.ToDateTime($"{data["ValidUntil"]}").ToLocalTime() : DateTime.Now,
                Duration = data.Keys.Contains("Duration") ? data["Duration"].TryInt(0) : 0,
                Theme = (SpecialOfferThemeType) Enum.Parse(typeof(SpecialOfferThemeType), $"{data["Theme"]}"),
                Offers = types,
                StoreIdentifier = $"{UnityEngine.Application.identifier}.{data["ID"]}"
            };

            // Non-General offers ignore the JSON expiry and start with no time left. They stay
            // inactive unless a saved future expiry restores them or ActivateType starts them.
            if (offer.Type != SpecialOfferType.General)
            {
                offer.ValidUntil = DateTime.Now;
            }

            // A saved record wins over the JSON. A future saved expiry is restored and activates
            // the offer; a past one leaves it inactive and is not replaced.
            if (PlayerService.Model.SpecialOffers.ContainsKey(id))
            {
                var previousValidUntil = PlayerService.Model.SpecialOffers[id];
                if (previousValidUntil > DateTime.Now)
                {
                    offer.ValidUntil = previousValidUntil;
                    offer.Active = true;
                }
            }
            else if (offer.ValidUntil > DateTime.Now)
            {
                // An offer seen for the first time with time left is recorded for the player, so
                // later loads reuse this expiry.
                PlayerService.Model.SpecialOffers.Add(id, offer.ValidUntil);
                offer.Active = true;
                if (offer.Type == SpecialOfferType.General)
                {
                    Telemetry.SpecialOfferStarted(offer.StoreIdentifier);
                }
            }

            // Whatever path was taken above, an offer with no time left ends up inactive.
            if (offer.ValidUntil <= DateTime.Now)
            {
                offer.Active = false;
            }

            if (SpecialOffersModel.Dictionary.ContainsKey(offer.ID))
            {
                SpecialOffersModel.Dictionary[offer.ID] = offer;
            }
            else
            {
                SpecialOffersModel.Dictionary.Add(offer.ID, offer);
            }

            // Store details are requested once purchasing is ready, so UpdatedLocalizedPrices can
            // fill in the price later.
            if (InAppPurchaseController.IsInitialized())
            {
                InAppPurchaseController.GetProductDetails(offer.StoreIdentifier);
            }

            UnityEngine.Debug.LogWarning("ADD NEW VCP :: " + offer.StoreIdentifier);
        }

        /// <summary>
        /// Returns the first active non-General offer in dictionary order, or null.
        /// </summary>
        public SpecialOffer GetActiveSuperSpecialOffer()
        {
            foreach (KeyValuePair<string, SpecialOffer> entry in SpecialOffersModel.Dictionary)
            {
                var offer = entry.Value;
                if (!offer.Active) continue;
                if (offer.Type != SpecialOfferType.General)
                {
                    return offer;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same test as GetActiveSuperSpecialOffer, so it is true exactly when that method
        /// would return an offer.
        /// </summary>
        public bool IsSuperSpecialOfferActive()
        {
            foreach (KeyValuePair<string, SpecialOffer> entry in SpecialOffersModel.Dictionary)
            {
                var offer = entry.Value;
                if (!offer.Active) continue;

                if (offer.Type != SpecialOfferType.General)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The window is not opened during the tutorial or once Seen is set. It opens only after
        /// gameplay time exceeds SpecialOffersFirstSessionDelay seconds; at exactly the delay it
        /// still waits.
        /// </summary>
        public void ShowSpecialOfferSessionDelay()
        {
            if (Tutorial.Active)
            {
                return;
            }
            if (SpecialOffersModel.Seen)
            {
                return;
            }
            if (ApplicationModel.GameplayTimeInSeconds <= Config.General.SpecialOffersFirstSessionDelay)
            {
                return;
            }
            
            OpenWindow();
        }

        /// <summary>
        /// Starts the first offer of the given type, but only if every gate below allows it.
        /// </summary>
        public void ActivateType(SpecialOfferType type)
        {
            if (Tutorial.Active)
            {
                return;
            }
            // Waits until more than SuperSpecialOfferDelayFirst minutes have passed since
            // CreatedTime.
            if ((DateTime.Now - ApplicationModel.CreatedTime).TotalMinutes <= Config.General.SuperSpecialOfferDelayFirst)
            {
                return;
            }
            // Per-type cooldown saved with the player; a type that was never activated counts as
            // due now.
            var cache = PlayerService.Model.SpecializedOfferNext;
            var next = cache.ContainsKey(type) ? cache[type] : DateTime.Now;
            if (next > DateTime.Now)
            {
                return;
            }
            // Only one non-General offer may run at a time.
            if (IsSuperSpecialOfferActive())
            {
                return;
            }
            if (_nextSuperSpecialOffer > DateTime.Now)
            {
                return;
            }

            foreach (KeyValuePair<string, SpecialOffer> entry in SpecialOffersModel.Dictionary)
            {
                var offer = entry.Value;
                var typeKey = offer.Type;

                // Because of the break, only the first matching offer in dictionary order is
                // started. If no offer matches, no cooldown is touched.
                if (typeKey == type)
                {
                    // Telemetry fires only on the change from inactive to active.
                    if (!offer.Active)
                    {
                        offer.Active = true;
                        Telemetry.SpecialOfferStarted(offer.StoreIdentifier);
                    }
                    // Duration is in seconds and overrides the config length, which is in minutes.
                    // Duration 3600 gives one hour; Duration 0 with SuperSpecialOfferActive 30
                    // gives thirty minutes.
                    if (offer.Duration > 0)
                    {
                        offer.ValidUntil = DateTime.Now.AddSeconds(offer.Duration);
                    }
                    else
                    {
                        offer.ValidUntil = DateTime.Now.AddMinutes(Config.General.SuperSpecialOfferActive);
                    }

                    // Sets the per-type cooldown and saves the expiry, so AddOffer restores this
                    // offer after a reload.
                    PlayerService.Model.SpecializedOfferNext[type] =
                        DateTime.Now.AddMinutes(Config.General.SuperSpecialOfferDelay);
                    PlayerService.Model.SpecialOffers[offer.ID] = offer.ValidUntil;

                    SpecializedOfferActivatedSignal.Dispatch(offer);

                    _nextSuperSpecialOffer =
                        DateTime.Now.AddMinutes(Config.General.SuperSpecialOfferTimeout);
                    // The window opens with all active offers, including this one.
                    OpenWindow();
                    break;
                }
            }
        }
    }
}
