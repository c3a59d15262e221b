/*
 * Tests the shop's purchases in rubies, gold and the device store on a started home site.
 * StartGame runs the game and then loads by hand the currencies and their rates, the VIP status,
 * the cached offers and the storages, on an empty base. Each test then dispatches the game's
 * signals or clicks its buttons, reads the currency amounts through Amount and ends with
 * NoScriptFailed. A fresh save starts with 1000 gold, 1000 water and 100 rubies, so every price
 * below is read from how these amounts change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using jalnemex.core.commerce;
using jalnemex.strategy.currency;
using jalnemex.strategy.purchases.controller;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.playerStash;
using jalnemex.strategy.shield;
using jalnemex.strategy.specialOffers;
using jalnemex.strategy.speedUpToken;
using jalnemex.strategy.vip;
using jalnemex.strategy.vip.controller;
using Xunit;

namespace Game.Tests
{
	public class ShopTests
	{
		/// <summary>
		/// The running game; a restart on the same save replaces it.
		/// </summary>
		private GamePlayer player;
		/// <summary>
		/// Unlike the server tests, types are resolved from the home-site context.
		/// </summary>
		private HomeSiteContext context;
		/// <summary>
		/// Every printed line of the test, which NoScriptFailed scans.
		/// </summary>
		private readonly List<string> printed = new List<string>();

		private T Get<T>() => context.injectionBinder.GetInstance<T>();

		private int Amount(CurrencyType type) => Get<CurrencySetModel>().CurrencyInstances[type].Amount;

		/// <summary>
		/// Starts the game on a fresh save (1000 gold, 1000 water and 100 rubies by default) and
		/// loads what no start step loads yet: the currencies and their conversion rates, the VIP
		/// status and the cached special offers, on a base without buildings (the base itself loads
		/// only with the server).
		/// </summary>
		private void StartGame(string save = null)
		{
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", save ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
			// A fresh save gets a new server, while a reused save keeps the previous player's
			// server, so its data is still there.
			player = new GamePlayer(printed.Add, save == null ? null : player?.Server);
			player.Run(300);
			// The home-site context is taken after the start, so Get resolves the shop's
			// controllers and views from it.
			context = (HomeSiteContext)player.ContextOf("HomeSite");
			Get<CurrencySetModel>().Initialize();
			Get<PurchaseModel>().Initialize();
			Get<VipService>().Load();
			Get<SpecialOffersService>().Load();
			Get<jalnemex.strategy.entity.storage.StorageSetModel>().Initialize();
			// Creates the entity set only where none was loaded, so a reused base keeps its
			// entities.
			Get<jalnemex.strategy.entity.EntitySetModel>().EntityInstances ??= new Dictionary<int, jalnemex.strategy.entity.EntityMutableModel>();
		}

		/// <summary>
		/// Fails if any printed line starts with "script failed".
		/// </summary>
		private void NoScriptFailed() => Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));

		private void BuyShield(ShieldType type)
		{
			// Selecting the type and confirming it is the whole purchase; the confirmation pays at
			// once.
			Get<SelectShieldTypeSignal>().Dispatch(type);
			Get<ConfirmSelectedShieldTypePurchaseSignal>().Dispatch();
		}

		[Fact]
		public void ABoughtShieldIsPaidInRubiesAndCannotBeBoughtAgainDuringItsCooldown()
		{
			StartGame();
			var shields = Get<ShieldSetModel>();
			Assert.Equal(ShieldStateType.None, shields.ShieldInstance.ShieldStateType);

			BuyShield(ShieldType.OneDayShield);

			// A one-day shield costs 20 rubies: 100 - 20 = 80.
			Assert.Equal(80, Amount(CurrencyType.Ruby));
			Assert.Equal(ShieldStateType.Shield, shields.ShieldInstance.ShieldStateType);
			Assert.InRange(shields.ShieldInstance.TimeLeft.TotalHours, 23.9, 24);
			// The purchase is recorded, and that record is what blocks buying the same type again.
			Assert.NotNull(shields.GetShieldPurchaseModelByType(ShieldType.OneDayShield));

			BuyShield(ShieldType.OneDayShield);

			// The second purchase pays nothing while the cooldown runs.
			Assert.Equal(80, Amount(CurrencyType.Ruby));
			NoScriptFailed();
		}

		[Fact]
		public void AnExpiredShieldTurnsIntoAGuardWhichThenExpiresToNone()
		{
			StartGame();
			var shields = Get<ShieldSetModel>();
			BuyShield(ShieldType.OneDayShield);

			// Moving the time stamp into the past and passing one frame of 1f lets the shield's
			// update expire it.
			shields.ShieldInstance.AvailabilityTimeStamp = DateTime.Now.AddSeconds(-1);
			player.Frames(1, 1f);

			Assert.Equal(ShieldStateType.Guard, shields.ShieldInstance.ShieldStateType);
			// The guard that follows lasts about an hour, 58 to 60 minutes.
			Assert.InRange(shields.ShieldInstance.TimeLeft.TotalMinutes, 58, 60);

			// The guard expires in the same way and leaves no protection.
			shields.ShieldInstance.AvailabilityTimeStamp = DateTime.Now.AddSeconds(-1);
			player.Frames(1, 1f);

			Assert.Equal(ShieldStateType.None, shields.ShieldInstance.ShieldStateType);
			NoScriptFailed();
		}

		[Fact]
		public void APurchaseAsksFirstAboveTheThresholdAndTurnsToRubiesOrTheShopWhenItsCurrencyFallsShort()
		{
			StartGame();
			var purchases = Get<PurchaseModel>();
			var controller = Get<PurchaseController>();

			// A token of 60 rubies is above the threshold of 50: the confirmation opens and nothing
			// is paid.
			Get<Selection>().SelectedSpeedUpToken = SpeedUpTokenType.Token3;
			Get<RequestConfirmationPopupSignal>().Dispatch(ConfirmationType.SpeedUpTokenPurchase);
			Assert.Equal(100, Amount(CurrencyType.Ruby));
			// The selected token's price is 60, above the threshold of 50, so only the popup's
			// data is set.
			Assert.Equal(60, Get<Selection>().SelectedConfirmationData.Price);

			// 1600 gold with 1000 held and no storage to hold 1600: nothing is asked or paid.
			controller.Purchase(new Purchase(CurrencyType.Gold, 1600));
			// With no storage to hold the result, the purchase does not even ask for rubies.
			Assert.Equal(0, purchases.NecessarySpecialCurrencyAmount);

			// With storages for 5000 gold, the missing 600 gold are priced at 6 rubies, which the
			// player is asked to spend; 500 rubies with 100 held open the shop's ruby tab.
			var capacities = Get<jalnemex.strategy.entity.storage.StorageSetModel>().CombinedCapacities = new Dictionary<CurrencyType, int> { { CurrencyType.Gold, 5000 } };
			controller.Purchase(new Purchase(CurrencyType.Gold, 1600));
			// 1600 - 1000 = 600 missing gold at 100 gold per ruby gives 6.
			Assert.Equal(6, purchases.NecessarySpecialCurrencyAmount);
			controller.Purchase(new Purchase(CurrencyType.Ruby, 500));
			Assert.Equal(ItemShopTabType.Ruby, Get<Selection>().SelectedItemTab);
			// Neither asking for rubies nor opening the ruby tab pays anything.
			Assert.Equal(1000, Amount(CurrencyType.Gold));
			Assert.Equal(100, Amount(CurrencyType.Ruby));

			// 400 gold are paid in gold, and a refund fills the storages up to their capacity only.
			controller.Purchase(new Purchase(CurrencyType.Gold, 400));
			// A 400 gold purchase fits the 1000 held: 1000 - 400 = 600.
			Assert.Equal(600, Amount(CurrencyType.Gold));
			capacities[CurrencyType.Gold] = 800;
			Get<RefundPurchaseSignal>().Dispatch(new Refund(CurrencyType.Gold, 400));
			// 600 + 400 would be 1000, but the capacity of 800 caps the refund.
			Assert.Equal(800, Amount(CurrencyType.Gold));
			NoScriptFailed();
		}

		[Fact]
		public void RubiesBoughtInTheStoreAreCreditedOnlyWhenTheDeviceReportsAValidPurchase()
		{
			StartGame();
			var store = Get<InAppPurchaseController>();
			// The purchase request alone credits nothing; the device's report does.
			Get<NativePurchaseController>().PurchaseConsumable("gems.pack01");
			player.Frames(5);
			Assert.Equal(100, Amount(CurrencyType.Ruby));

			// The store's callbacks are the Android ones here, which the test calls as the device
			// would.
			var device = (AndroidCommerceCallbacks)store.Callbacks;
			// The first report's order ID is not credited, so rubies stay at 100.
			device.onProductPurchased("gems.pack01", "{\"orderId\":\"XYZ.1\",\"productId\":\"gems.pack01\"}");
			player.Frames(5);
			Assert.Equal(100, Amount(CurrencyType.Ruby));

			device.onProductPurchased("gems.pack01", "{\"orderId\":\"GPA.1234\",\"productId\":\"gems.pack01\"}");
			player.Frames(5);
			// The second report's order ID is credited: the pack adds 500 rubies, 100 + 500 = 600.
			Assert.Equal(600, Amount(CurrencyType.Ruby));
			NoScriptFailed();
		}

		[Fact]
		public void SpeedUpTokensAreBoughtKeptAndUsedOnARunningContract()
		{
			StartGame();
			// A fresh save starts with ten tokens of the first kind.
			Assert.Equal(10, Get<SpeedUpTokenSetModel>().Inventory[SpeedUpTokenType.Token1]);

			Get<RequestSpeedUpTokenPurchaseSignal>().Dispatch(SpeedUpTokenType.Token1);

			// This token costs one ruby, under the threshold, so it is bought without
			// confirmation.
			Assert.Equal(99, Amount(CurrencyType.Ruby));
			Assert.Equal(11, Get<SpeedUpTokenSetModel>().Inventory[SpeedUpTokenType.Token1]);

			// The next game on the same save starts with the bought token.
			StartGame(Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH"));
			Assert.Equal(11, Get<SpeedUpTokenSetModel>().Inventory[SpeedUpTokenType.Token1]);

			// A selected building under construction for ten more minutes is sped up by a minute.
			var entities = Get<jalnemex.strategy.entity.EntitySetModel>();
			// A gold storage under construction is the selected entity the token targets.
			entities.EntityInstances[1] = new jalnemex.strategy.entity.EntityMutableModel { ID = 1, Type = jalnemex.strategy.entity.EntityType.GoldStorage, EntityState = jalnemex.strategy.entity.EntityStateType.Building };
			entities.SelectedEntityID = 1;
			var endTime = DateTime.Now.AddMinutes(10);
			var contract = new jalnemex.strategy.contracts.model.Contract { ID = 1, Type = jalnemex.strategy.contracts.model.ContractType.Building, EntityId = 1, State = jalnemex.strategy.contracts.model.ContractState.Running, EndTime = endTime };
			// The contract goes into the game's contract repository, where the token finds the
			// running contract of the selected entity.
			Get<jalnemex.core.repositories.ICrudRepository<jalnemex.strategy.contracts.model.Contract>>().Add(contract);

			Get<SpeedUpTokenActivationRequestedSignal>().Dispatch(SpeedUpTokenType.Token1, SpeedUpTargetType.Entity);

			// The token takes exactly one minute off the end time and is spent: 11 - 1 = 10.
			Assert.Equal(endTime.AddMinutes(-1), contract.EndTime);
			Assert.Equal(10, Get<SpeedUpTokenSetModel>().Inventory[SpeedUpTokenType.Token1]);
			NoScriptFailed();
		}

		[Fact]
		public void VipPointsAndSubscriptionsAreBoughtAndActivatedAndTheDailyPointsAndBonusesApply()
		{
			StartGame();
			var vip = Get<VipStatusModel>();
			var levelsReached = new List<int>();
			Get<VipLevelUpSignal>().AddListener(levelsReached.Add);

			// A VipPoint2 pack costs 20 rubies and is first kept in the inventory.
			Get<RequestVipPointsTypePurchaseSignal>().Dispatch(VipPointType.VipPoint2);
			Assert.Equal(80, Amount(CurrencyType.Ruby));
			Assert.Equal(1, vip.PointInventory[VipPointType.VipPoint2]);

			Get<ActivateVipPointsTypeSignal>().Dispatch(VipPointType.VipPoint2);
			// Activating it adds 100 points, which reach level 2 and fire the level-up signal
			// once.
			Assert.Equal(100, vip.CurrentPoints);
			Assert.Equal(2, vip.Level);
			Assert.Equal(new[] { 2 }, levelsReached);
			Assert.Equal(0, vip.PointInventory[VipPointType.VipPoint2]);

			// The level's bonus applies only while a subscription runs.
			var service = Get<VipService>();
			// Without a running subscription the level gives no reduction.
			Assert.Equal(1000, service.GetReducedBuildingCost(1000));
			Get<RequestVipSubscriptionTypePurchaseSignal>().Dispatch(VipSubscriptionType.Vip1);
			Get<ActivateVipSubscriptionTypeSignal>().Dispatch(VipSubscriptionType.Vip1);
			// The Vip1 subscription costs 10 rubies: 80 - 10 = 70, and runs for about a day.
			Assert.Equal(70, Amount(CurrencyType.Ruby));
			Assert.True(service.IsVipSubscriptionActive());
			Assert.InRange(service.GetVipTimespanLeft().TotalHours, 23.9, 24);
			// With the subscription the level 2 bonus takes 10% off a 1000 cost, giving 900.
			Assert.Equal(900, service.GetReducedBuildingCost(1000));

			// A day after the last award, the first day's 10 points come as a pack.
			vip.LastDailyBonusAwardTime = DateTime.Now.AddHours(-25);
			Get<VipController>().UpdateVipDailyPoints();
			Assert.Equal(1, vip.DayStreak);
			Assert.Equal(1, vip.PointInventory[VipPointType.VipPoint1]);
			// A second call at once awards nothing, as the last award time is now.
			Get<VipController>().UpdateVipDailyPoints();
			Assert.Equal(1, vip.PointInventory[VipPointType.VipPoint1]);
			NoScriptFailed();
		}

		[Fact]
		public void AStashPackIsBoughtInRubiesAndUsedAtOnceWhenItFitsTheStoragesElseKeptForLater()
		{
			StartGame();
			// A gold storage of 5000 leaves room for the pack.
			var capacities = Get<jalnemex.strategy.entity.storage.StorageSetModel>().CombinedCapacities = new Dictionary<CurrencyType, int> { { CurrencyType.Gold, 5000 } };
			var stash = Get<StashService>();
			// The controller is resolved for its side effect only; the return value is not kept.
			Get<StashController>();
			Get<Selection>().SelectedStashType = StashType.GoldSmall1;

			Get<RequestConfirmationPopupSignal>().Dispatch(ConfirmationType.ResourceStashItem);
			// The pack costs 10 rubies and its 500 gold fit at once: 1000 + 500 = 1500.
			Assert.Equal(90, Amount(CurrencyType.Ruby));
			Assert.Equal(1500, Amount(CurrencyType.Gold));
			Assert.Equal(0, stash.GetStashAmount(StashType.GoldSmall1));

			// At 1600 capacity, 1500 + 500 does not fit, so the bought pack is kept in the stash.
			capacities[CurrencyType.Gold] = 1600;
			Get<RequestConfirmationPopupSignal>().Dispatch(ConfirmationType.ResourceStashItem);
			Assert.Equal(80, Amount(CurrencyType.Ruby));
			Assert.Equal(1500, Amount(CurrencyType.Gold));
			Assert.Equal(1, stash.GetStashAmount(StashType.GoldSmall1));

			capacities[CurrencyType.Gold] = 2000;
			// At 2000 capacity the kept 500 gold fit exactly, emptying the stash.
			Get<StashController>().ConfirmStashActivation(CurrencyType.Gold, 500);
			Assert.Equal(2000, Amount(CurrencyType.Gold));
			Assert.Equal(0, stash.GetStashAmount(StashType.GoldSmall1));
			NoScriptFailed();
		}

		/// <summary>
		/// Builds an offer's JSON with a fixed title of "Offer" and a 50% discount, with the given
		/// fields inserted as extra members.
		/// </summary>
		private static LitJson.JsonData Offer(string id, string fields) => LitJson.JsonMapper.ToObject("{\"ID\":\"" + id + "\",\"Title\":\"Offer\",\"Subtitle\":\"\",\"Subtitle2\":\"\",\"ImageUrl\":\"\",\"ImageUrlSmall\":\"\",\"Discount\":\"50%\",\"Theme\":\"Red\"," + fields + "}");

		[Fact]
		public void AnOffersBuyAsksTheStoreForItsProductWhichOnADeviceWithoutTheStoreCreditsNothingAndEndsTheLoading()
		{
			StartGame();
			Get<SpecialOffersService>().AddOffer(Offer("bundle1", "\"ValidUntil\":\"" + DateTime.UtcNow.AddHours(1).ToString("o") + "\",\"Offers\":{\"Gems\":50}"));

			// The offers' window opens once the session has lasted the config's delay (here none); its panel shows
			// the offer and BUY hands it on.
			Get<jalnemex.strategy.config.Config>().General.SpecialOffersFirstSessionDelay = 0;
			player.Frames(3, 1f);
			var offer = Screen(UserInterfaceStateType.SpecialOffers).Find("Group/Offer0");
			Assert.Equal("Offer", offer.Find("PackName").GetComponent<TMPro.TextMeshProUGUI>().text);
			// BUY shows the simple loading popup while the store is asked.
			Click(offer, "BuyButton");
			Assert.Contains(UserInterfaceStateType.SimpleLoading, Get<UIData>().ActivePopups);
			player.Frames(5);

			// The store reports a billing error, which hides the loading.
			Assert.DoesNotContain(UserInterfaceStateType.SimpleLoading, Get<UIData>().ActivePopups);
			Assert.Equal(100, Amount(CurrencyType.Ruby));
			// The failed purchase credits nothing and leaves the offer in place.
			Assert.NotNull(Get<SpecialOffersModel>().GetSpecialOffer("bundle1"));
			NoScriptFailed();
		}

		[Fact]
		public void SpecialOffersAppearOnTheirScheduleExpireAndAreBoughtInTheStore()
		{
			StartGame();
			var offers = Get<SpecialOffersService>();
			var model = Get<SpecialOffersModel>();
			// The server's offers: a general one for an hour, and one shown when speed-up tokens run out.
			offers.AddOffer(Offer("bundle1", "\"ValidUntil\":\"" + DateTime.UtcNow.AddHours(1).ToString("o") + "\",\"Offers\":{\"Gems\":50,\"Gold\":100,\"Speedups\":{\"Token1\":2}}"));
			// The Speedup offer has no end date; its Duration of 600 seconds starts when the type
			// is activated.
			offers.AddOffer(Offer("tokens1", "\"Type\":\"Speedup\",\"Duration\":600,\"Offers\":{\"Gems\":10}"));
			Assert.True(model.GetSpecialOffer("bundle1").Active);
			Assert.False(offers.IsSuperSpecialOfferActive());

			// A new account sees no super special offer in its first hour; an older one does, for
			// the offer's 600 seconds.
			Get<ApplicationModel>().CreatedTime = DateTime.Now;
			offers.ActivateType(SpecialOfferType.Speedup);
			Assert.False(offers.IsSuperSpecialOfferActive());
			Get<ApplicationModel>().CreatedTime = DateTime.Now.AddDays(-1);
			offers.ActivateType(SpecialOfferType.Speedup);
			Assert.True(model.GetSpecialOffer("tokens1").Active);
			// After activation the offer ends about 600 seconds ahead, 590 to 600 allowing for
			// time spent.
			Assert.InRange((model.GetSpecialOffer("tokens1").ValidUntil - DateTime.Now).TotalSeconds, 590, 600);

			// Its time over, it is gone on the next second.
			model.GetSpecialOffer("tokens1").ValidUntil = DateTime.Now.AddSeconds(-1);
			// UpdateTime removes an offer whose end time has passed.
			offers.UpdateTime();
			Assert.Null(model.GetSpecialOffer("tokens1"));

			// Bought in the store, the bundle is credited once and then withdrawn.
			var bought = new List<string>();
			Get<SpecialOfferBought>().AddListener(bought.Add);
			// The bundle is bought through the device callbacks with its store identifier.
			var device = (AndroidCommerceCallbacks)Get<InAppPurchaseController>().Callbacks;
			// The native controller is resolved for its side effect only; the return value is not
			// kept.
			Get<NativePurchaseController>();
			device.onProductPurchased(model.GetSpecialOffer("bundle1").StoreIdentifier, "{\"orderId\":\"GPA.77\"}");
			player.Frames(5);
			// The bundle's 50 gems come as rubies, 100 + 50 = 150, with 100 gold and two tokens:
			// 10 + 2 = 12.
			Assert.Equal(150, Amount(CurrencyType.Ruby));
			Assert.Equal(1100, Amount(CurrencyType.Gold));
			Assert.Equal(12, Get<SpeedUpTokenSetModel>().Inventory[SpeedUpTokenType.Token1]);
			Assert.Equal(new[] { "bundle1" }, bought);
			// The bought offer is withdrawn once its purchase signal has fired.
			Assert.Null(model.GetSpecialOffer("bundle1"));
			NoScriptFailed();
		}

		/// <summary>
		/// Finds a screen of the home site by its UI state name under UI/SafeArea.
		/// </summary>
		private UnityEngine.Transform Screen(UserInterfaceStateType type) => ((UnityEngine.GameObject)context.contextView).transform.Find("UI/SafeArea/" + type);

		/// <summary>
		/// Clicks the button at the path below root, invoking its onClick directly and without
		/// frames.
		/// </summary>
		private void Click(UnityEngine.Transform root, string path) => root.Find(path).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();

		[Fact]
		public void TokensAreBoughtFromTheItemShopsSpeedUpTabAtOnceOrAboveTheThresholdOnceConfirmed()
		{
			StartGame();
			// The home screen's speed-up button opens the item shop, and its tab shows the
			// speed-up panel.
			Click(Screen(UserInterfaceStateType.Home), "SpeedUpInventoryButton");
			player.Frames(2);
			var shop = Screen(UserInterfaceStateType.ItemShop);
			Click(shop, "SpeedUpTab");
			player.Frames(2);

			// A panel a token of the config, each with its name and price.
			var tab = shop.Find("SpeedUpPanel");
			Assert.NotNull(tab.GetComponent<StashSpeedUpInventoryMediator>());
			// The panels are numbered from 0, so Token0 shows the first token and Token2 the
			// 60-ruby one.
			Assert.Equal("1 minute", tab.Find("Token0/NameText").GetComponent<TMPro.TextMeshProUGUI>().text);
			Assert.Equal("60", tab.Find("Token2/PriceText").GetComponent<TMPro.TextMeshProUGUI>().text);
			var inventory = Get<SpeedUpTokenSetModel>().Inventory;
			// The stock of the 60-ruby token before it is bought.
			int hours = inventory[SpeedUpTokenType.Token3];

			// Under the ruby threshold a token is bought at once; above it, once confirmed.
			Click(tab, "Token0/BuyButton");
			// The first token costs one ruby and is bought at once: 100 - 1 = 99.
			Assert.Equal(99, Amount(CurrencyType.Ruby));
			Assert.Equal(11, inventory[SpeedUpTokenType.Token1]);
			Click(tab, "Token2/BuyButton");
			player.Frames(2);
			// The 60-ruby token waits for the confirmation, then 99 - 60 = 39.
			Assert.Equal(99, Amount(CurrencyType.Ruby));
			Click(Screen(UserInterfaceStateType.Confirmation), "confirmButton");
			Assert.Equal(39, Amount(CurrencyType.Ruby));
			Assert.Equal(hours + 1, inventory[SpeedUpTokenType.Token3]);
			// The names of the first three panels in order.
			Assert.Equal(new[] { "1 minute", "5 minutes", "1 hour" }, new[] { 0, 1, 2 }.Select(i => tab.Find("Token" + i + "/NameText").GetComponent<TMPro.TextMeshProUGUI>().text));
			NoScriptFailed();
		}

		[Fact]
		public void TheTopBarsWaterButtonOpensTheItemShopsWaterTabWhosePackBuysWaterForRubies()
		{
			StartGame();
			// Water storage is raised to 5000 so the 500 water pack fits.
			Get<jalnemex.strategy.entity.storage.StorageSetModel>().CombinedCapacities[CurrencyType.Water] = 5000;
			var water = Amount(CurrencyType.Water);
			Click(Screen(UserInterfaceStateType.Home), "CurrencyPanel/WaterStashButton/_openButton");
			player.Frames(2);

			var shop = Screen(UserInterfaceStateType.ItemShop);
			Assert.True(shop.Find("WaterFill").gameObject.activeSelf && shop.Find("ResourcePanel").gameObject.activeSelf);
			var items = shop.Find("ResourcePanel/Inventory/containter");
			// The water tab lists a single pack.
			Assert.Equal(1, items.childCount);
			Assert.Equal("Small water pack", items.GetChild(0).Find("NameText").GetComponent<TMPro.TextMeshProUGUI>().text);
			Click(items.GetChild(0), "BuyButton");

			// The pack costs 10 rubies and adds 500 water.
			Assert.Equal(90, Amount(CurrencyType.Ruby));
			Assert.Equal(water + 500, Amount(CurrencyType.Water));

			// The water's production and storage are shown on its tab only, hidden with their panel.
			var production = shop.Find("AdditionalDescriptionPanel/ProductionPerHour").gameObject;
			Assert.True(production.activeInHierarchy);
			Click(shop, "SpeedUpTab");
			player.Frames(2);
			// Switching to the speed-up tab hides the water's production and storage panel.
			Assert.False(production.activeInHierarchy);
			Assert.False(shop.Find("AdditionalDescriptionPanel/MaxStorage").gameObject.activeInHierarchy);
			NoScriptFailed();
		}

		[Fact]
		public void TooFewRubiesForATokenOnTheSpeedUpTabOnceConfirmedTurnTheOpenItemShopToTheRubyTab()
		{
			StartGame();
			// Thirty rubies are too few for the 60-ruby token.
			Get<CurrencySetModel>().CurrencyInstances[CurrencyType.Ruby].Amount = 30;
			Click(Screen(UserInterfaceStateType.Home), "SpeedUpInventoryButton");
			player.Frames(2);
			var shop = Screen(UserInterfaceStateType.ItemShop);
			Click(shop, "SpeedUpTab");
			player.Frames(2);

			Click(shop, "SpeedUpPanel/Token2/BuyButton");
			player.Frames(2);
			Click(Screen(UserInterfaceStateType.Confirmation), "confirmButton");
			player.Frames(2);

			// Once confirmed, the shortfall switches the open shop to the ruby panel and pays
			// nothing.
			Assert.True(shop.Find("RubyPanel").gameObject.activeSelf);
			Assert.False(shop.Find("SpeedUpPanel").gameObject.activeSelf);
			Assert.Equal(30, Amount(CurrencyType.Ruby));
			NoScriptFailed();
		}
	}
}
