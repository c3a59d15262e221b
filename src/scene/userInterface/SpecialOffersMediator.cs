/*
 * Builds the special offers window's content and handles its close and buy events. Several
 * triggers only set UpdateRequired: enabling the component, each SecondPassedSignal, a
 * market-items refresh and each finished texture download. Update then rebuilds the view at most
 * once per frame. UpdateView turns each active offer in SpecialOffersModel.ShowList into panel
 * data with a countdown, reward rows built by SetupOffers and a texture taken from a cache that
 * downloads fill in. Buying forwards the panel's ID to SpecialOfferBuy, and a SpecialOfferBought
 * signal closes the window.
 */
using System;
using System.Collections.Generic;
using jalnemex.core.extensions;
using jalnemex.core.ui;
using jalnemex.strategy.currency;
using jalnemex.strategy.missions;
using jalnemex.strategy.playerStash;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.services;
using jalnemex.strategy.sound;
using jalnemex.strategy.specialOffers;
using jalnemex.strategy.speedUpToken;
using jalnemex.strategy.vip;
using jalnemex.utility;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
  public class SpecialOffersMediator : strange.extensions.mediation.impl.Mediator, IResourceListener
  {
    [Inject] public SpecialOffersView View { get; set; }
    [Inject] public SpecialOffersModel SpecialOffersModel { get; set; }
    [Inject] public SpecialOffersService SpecialOffersService { get; set; }
    [Inject] public UIControllerNew UIController { get; set; }
    [Inject] public SpecialOfferBuy SpecialOfferBuy { get; set; }
    [Inject] public TimeViewExtension TimeViewExtension { get; set; }
    [Inject] public CurrencySetModel CurrencySetModel { get; set; }
    [Inject] public AtlasHelper AtlasHelper { get; set; }
    [Inject] public SpecialOfferBought SpecialOfferBought { get; set; }
    [Inject] public StashService StashService { get; set; }
    [Inject] public EnumParser EnumParser { get; set; }
    [Inject] public SpeedUpTokenService SpeedUpTokenService { get; set; }
    [Inject] public VipService VipService { get; set; }
    [Inject] public SecondPassedSignal SecondPassedSignal { get; set; }
    [Inject] public CurrencyStoreOnMarketItemsRefreshedSignal CurrencyStoreOnMarketItemsRefreshedSignal { get; set; }
    [Inject] public ImageDownloader ImageDownloader { get; set; }

    /// <summary>
    /// Cache of downloaded offer images keyed by URL. It is created in OnRegister and filled only
    /// by OnLoadingDone.
    /// </summary>
    public Dictionary<string, Texture2D> SpecialOfferTextures;
    /// <summary>
    /// Dirty flag polled by Update. If several handlers set it in one frame, there is still a
    /// single rebuild.
    /// </summary>
    protected bool UpdateRequired;

    /// <summary>
    /// Clears the texture cache and refreshes localized prices before listening to the signals.
    /// OnDisable does not detach these listeners; only OnRemove does, so they keep setting the flag
    /// while the component is disabled.
    /// </summary>
    public override void OnRegister()
    {
      SpecialOfferTextures = new Dictionary<string, Texture2D>();
      SpecialOffersService.UpdatedLocalizedPrices();

      SpecialOfferBought.AddListener(OnSpecialOfferBought);
      SecondPassedSignal.AddListener(HandleSecondPassed);
      CurrencyStoreOnMarketItemsRefreshedSignal.AddListener(HandleCurrencyStoreOnMarketItemsRefreshed);
    }

    public override void OnRemove()
    {
      SpecialOfferBought.RemoveListener(OnSpecialOfferBought);
      SecondPassedSignal.RemoveListener(HandleSecondPassed);
      CurrencyStoreOnMarketItemsRefreshedSignal.RemoveListener(HandleCurrencyStoreOnMarketItemsRefreshed);
    }

    /// <summary>
    /// View events are subscribed on each enable and cleared on each disable, so they only reach
    /// this mediator while it is enabled. Setting the flag makes the first frame after enabling
    /// rebuild the panels.
    /// </summary>
    private void OnEnable()
    {
      View.EventDispatcher.Subscribe("CLOSE", HandleClose);
      View.EventDispatcher.Subscribe<SpecialOfferPanel.ViewData>("BUY", OnBuy);
      UpdateRequired = true;
    }

    /// <summary>
    /// The panel's ID identifies the offer to buy; the purchase itself is handled by listeners of
    /// SpecialOfferBuy.
    /// </summary>
    private void OnBuy(SpecialOfferPanel.ViewData viewData)
    {
      SpecialOfferBuy.Dispatch(viewData.ID);
    }

    private void OnDisable()
    {
      View.EventDispatcher.ClearListeners();
    }

    /// <summary>
    /// The flag is cleared before UpdateView runs. If it is set again while the rebuild runs, that
    /// request is kept and handled on the next frame.
    /// </summary>
    private void Update()
    {
      if (UpdateRequired)
      {
        UpdateRequired = false;
        UpdateView();
      }
    }

    /// <summary>
    /// Appends reward rows to rewardItems in the order given by offers.SortingOrder, where each
    /// name selects one group. Names not matched by a case add nothing, and a name listed twice
    /// adds its group twice.
    /// </summary>
    private void SetupOffers(SpecialOfferTypes offers, List<OfferRewardItem.ViewData> rewardItems)
    {
      for (int i = 0; i < offers.SortingOrder.Count; i++)
      {
        string parsedName = offers.SortingOrder[i];

        switch (parsedName)
        {
          // Each currency gets a row only when its amount is nonzero. For example, Gold 5000 and
          // Water 0 give a single Gold row whose Amount is the spaced form of 5000, and no Water
          // row.
          case "Resources":
            if (offers.Gold != 0)
            {
              Sprite iconGold = AtlasHelper.GetSprite(CurrencySetModel.CurrencyIcons[CurrencyType.Gold].Path);
              OfferRewardItem.ViewData viewDataGold = new OfferRewardItem.ViewData
              {
                Amount = offers.Gold.ToSpaceString(),
                Icon = iconGold,
                Type = "Gold"
              };
              rewardItems.Add(viewDataGold);
            }

            if (offers.Water != 0)
            {
              Sprite iconWater = AtlasHelper.GetSprite(CurrencySetModel.CurrencyIcons[CurrencyType.Water].Path);
              OfferRewardItem.ViewData viewDataWater = new OfferRewardItem.ViewData
              {
                Amount = offers.Water.ToSpaceString(),
                Icon = iconWater,
                Type = "Water Pack"
              };
              rewardItems.Add(viewDataWater);
            }

            if (offers.Gems != 0)
            {
              Sprite iconGem = AtlasHelper.GetSprite(CurrencySetModel.CurrencyIcons[CurrencyType.Ruby].Path);
              OfferRewardItem.ViewData viewDataGem = new OfferRewardItem.ViewData
              {
                Amount = offers.Gems.ToSpaceString(),
                Icon = iconGem,
                Type = "Ruby"
              };
              rewardItems.Add(viewDataGem);
            }

            break;

          // A null Speedups map adds nothing. Every speed-up row uses the Speedup1 icon whatever
          // its key. The key is parsed to a token type, and that type's config name becomes the
          // label, which stays empty when no config is found.
          case "SpeedTokens":
            if (offers.Speedups != null)
            {
              foreach (KeyValuePair<string, int> speedupItem in offers.Speedups)
              {
                string type = string.Empty;

                CurrencyIconImmutable iconSpeedupSet = CurrencySetModel.CurrencyIcons[CurrencyType.Speedup1];
                Sprite iconSpeedup = AtlasHelper.GetSprite(iconSpeedupSet.Path);

                SpeedUpTokenType speedUpTokenType = EnumParser.GetEnumElementFromName<SpeedUpTokenType>(speedupItem.Key);
                SpeedupTokenConfig speedUpTokenConfig = SpeedUpTokenService.GetDescription(speedUpTokenType);

                if (speedUpTokenConfig != null)
                {
                  type = speedUpTokenConfig.Name;
                }

                // Amount places a small "x" inside a TextMeshPro size tag before the count, so an
                // entry value of 3 displays as x3.
                OfferRewardItem.ViewData viewDataSpeedup = new OfferRewardItem.ViewData
                {
                  Icon = iconSpeedup,
                  Type = type,
                  Amount = $"<size=18>{"x"}</size>{speedupItem.Value}"
                };
                rewardItems.Add(viewDataSpeedup);
              }
            }

            break;

          case "Stash":
            if (offers.StashItems != null)
            {
              foreach (StashItem stashItem in offers.StashItems)
              {
                string type;
                Sprite icon;

                // Custom stash items carry their own currency and value, while other types take
                // both from the stash description. The label joins the value, the currency name
                // and "Pack", so value 1000 in Water reads as the spaced 1000 followed by "Water
                // Pack".
                if (stashItem.Type == StashType.Custom)
                {
                  icon = AtlasHelper.GetSprite(CurrencySetModel.CurrencyIcons[stashItem.Currency].Path);
                  type = $"{stashItem.Value.ToSpaceString()} {stashItem.Currency} {"Pack"}";
                }
                else
                {
                  StashImmutableModel stashImmutableModel = StashService.GetStashDescription(stashItem.Type);
                  icon = AtlasHelper.GetSprite(CurrencySetModel.CurrencyIcons[stashImmutableModel.Currency].Path);
                  type = $"{stashImmutableModel.Value.ToSpaceString()} {stashImmutableModel.Currency} {"Pack"}";
                }

                OfferRewardItem.ViewData viewDataStash = new OfferRewardItem.ViewData
                {
                  Icon = icon,
                  Type = type,
                  Amount = $"<size=18>{"x"}</size>{stashItem.Amount}"
                };

                rewardItems.Add(viewDataStash);
              }
            }

            break;

          // Each entry's key is parsed to a VipPointType. The label shows the points from that
          // type's description and stays empty if none is found, while Amount shows the entry's
          // own count.
          case "VipPoints":
            if (offers.VipPoints != null)
            {
              foreach (KeyValuePair<string, int> vipData in offers.VipPoints)
              {
                VipPointsInfoImmutableModel vipPointsInfoModel =
                  VipService.GetVipPointsInfoDescription(
                    EnumParser.GetEnumElementFromName<VipPointType>(vipData.Key));

                string type = string.Empty;

                if (vipPointsInfoModel != null)
                {
                  type = $"{vipPointsInfoModel.Points.ToSpaceString()} VIP Points";
                }

                Sprite icon = AtlasHelper.GetSprite(CurrencySetModel.CurrencyIcons[CurrencyType.VipPoints].Path);

                OfferRewardItem.ViewData viewDataVip = new OfferRewardItem.ViewData
                {
                  Icon = icon,
                  Type = type,
                  Amount = $"<size=18>{"x"}</size>{vipData.Value}"
                };

                rewardItems.Add(viewDataVip);
              }
            }

            break;
        }
      }
    }

    /// <summary>
    /// The product ID is ignored: any completed offer purchase closes the window.
    /// </summary>
    private void OnSpecialOfferBought(string productID)
    {
      HandleClose();
    }

    private void HandleClose()
    {
      UIController.Hide(UserInterfaceStateType.SpecialOffers);
    }

    /// <summary>
    /// Localized prices are refreshed first so each BuyButtonText uses current values. Inactive
    /// offers are skipped, and SpecialOffersService.Save is called after the view state is set.
    /// </summary>
    private void UpdateView()
    {
      SpecialOffersService.UpdatedLocalizedPrices();

      SpecialOffersView.ViewData viewData = new SpecialOffersView.ViewData();

      List<SpecialOffer> offers = SpecialOffersModel.ShowList;
      List<SpecialOfferPanel.ViewData> specialOfferPanelViewDatas = new List<SpecialOfferPanel.ViewData>();

      for (int i = 0; i < offers.Count; i++)
      {
        SpecialOffer specialOfferModel = offers[i];

        if (!specialOfferModel.Active)
        {
          continue;
        }

        // Remaining time is measured against the local clock. An offer past ValidUntil gives a
        // negative span, which is passed to DisplayShortTime unchanged.
        TimeSpan remainingTime = specialOfferModel.ValidUntil - DateTime.Now;
        string timeRemaining = TimeViewExtension.DisplayShortTime(remainingTime);

        List<OfferRewardItem.ViewData> rewardItems = new List<OfferRewardItem.ViewData>();
        SetupOffers(specialOfferModel.Offers, rewardItems);

        SpecialOfferPanel.ViewData specialOfferPanelViewData = new SpecialOfferPanel.ViewData
        {
          ID = specialOfferModel.ID,
          PackName = specialOfferModel.Title == string.Empty ? "Pack Name" : specialOfferModel.Title,
          BuyButtonText = specialOfferModel.LocalizedPrice,
          ThemeType = specialOfferModel.Theme,
          TimeRemaining = timeRemaining,
          Texts = new SpecialOfferTheme.ViewData
          {
            Subtitle = specialOfferModel.Subtitle,
            DiscountText = specialOfferModel.Discount,
            Subtitle2 = specialOfferModel.Subtitle2
          },
          Texture = GetSpecialOfferTexture(specialOfferModel.ImageUrl),
          Rewards = rewardItems
        };

        specialOfferPanelViewDatas.Add(specialOfferPanelViewData);
      }

      viewData.PanelDatas = specialOfferPanelViewDatas;
      View.SetState(viewData);

      SpecialOffersService.Save();
    }

    /// <summary>
    /// Returns the cached texture for uri, or null after requesting a download with this mediator
    /// as listener. Until a texture is cached, each rebuild, including the per-signal ones,
    /// requests it again.
    /// </summary>
    protected Texture2D GetSpecialOfferTexture(string uri)
    {
      Texture2D texture2D = SpecialOfferTextures.TryGet(uri);

      if (texture2D == null)
      {
        ImageDownloader.LoadTexture(uri, this);
      }

      return texture2D;
    }

    private void HandleCurrencyStoreOnMarketItemsRefreshed()
    {
      UpdateRequired = true;
    }

    #region IResourceListener

    /// <summary>
    /// Failed requests and results that are not a Texture2D are dropped without caching, so a later
    /// rebuild asks for the image again. A success is stored under the request's URL and flags a
    /// rebuild.
    /// </summary>
    public void OnLoadingDone(ObjectResourceRequest request)
    {
      if (!request.Success)
      {
        return;
      }

      Texture2D texture = request.UnityObject as Texture2D;

      if (texture == null)
      {
        return;
      }

      SpecialOfferTextures[request.Url] = texture;

      UpdateRequired = true;
    }

    #endregion

    /// <summary>
    /// Called on each SecondPassedSignal so the countdown text is refreshed. It only sets the flag
    /// and leaves the rebuild to Update.
    /// </summary>
    public void HandleSecondPassed()
    {
      UpdateRequired = true;
    }
  }
}
