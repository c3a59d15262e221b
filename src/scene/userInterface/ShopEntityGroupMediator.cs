/*
 * Fills a shop category view with one button per buildable entity type. Counts, limits, prices and
 * build times come from the injected models and services, and each button is then put into one of
 * several lock states. The lock state decides which click handler the button gets. Unlocked
 * buttons start a purchase, while locked ones only dispatch an alert message. During an active
 * tutorial, the entity the tutorial asks for is moved to the front and locked entries are pushed
 * back. The button click sounds are then merged into the view's sound scripts.
 */
using System;
using System.Collections.Generic;
using jalnemex.core.collections;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.builder;
using jalnemex.strategy.entity.construction;
using jalnemex.strategy.entity.count;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.entity.newEntity;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.localization;
using jalnemex.strategy.missions;
using jalnemex.strategy.vip;
using UnityEngine;
using jalnemex.core.persistance;
using jalnemex.strategy.alerts;

namespace jalnemex.strategy.scene.userInterface
{
    public class ShopEntityGroupMediator : UIMediator
    {
        [Inject] public CurrencySetModel CurrencySetModel { get; set; }
        [Inject] public LocalizationModel LocalizationModel { get; set; }
        [Inject] public EntitySetModel EntitySetModel { get; set; }
        [Inject] public EntityCountService EntityCountService { get; set; }
        [Inject] public ShopMenuModel ShopMenuModel { get; set; }
        [Inject] public EntityInfoViewSetModel EntityInfoSetModel { get; set; }
        [Inject] public NewEntityModel NewEntityModel { get; set; }
        [Inject] public RemoveNewEntitySignal RemoveNewEntitySignal { get; set; }
        [Inject] public TimeViewExtension TimeViewExtension { get; set; }
        [Inject] public ResearchService ResearchService { get; set; }
        [Inject] public VipService VipService { get; set; }
        [Inject] public BeginEntityPurchaseSignal BeginEntityPurchaseSignal { get; set; }
        [Inject] public UIControllerNew UIController { get; set; }
        [Inject] public ConstructAlertMessageSignal ConstructAlertMessageSignal { get; set; }
        [Inject] public CostService CostService { get; set; }
        [Inject] public AtlasHelper AtlasHelper { get; set; }
        [Inject] public Tutorial Tutorial { get; set; }
        [Inject] public GameConfigs GameConfigs { get; set; }
        [Inject] public EntityUpgradeService EntityUpgradeService { get; set; }

        /// <summary>
        /// Builds every button for the view's category in one pass. The view should start with only
        /// its own sound scripts, because the new button sounds are stored in front of them.
        /// </summary>
        protected void CreateButtons(ShopEntityGroupView view)
        {
            var entityTypes = ShopMenuModel.GetCategoryEntities(view.Category);
            var scripts = new ButtonClickSound[view.soundScripts.Length + entityTypes.Count];
            var descriptions = EntityInfoSetModel.EntityInfoViewDescriptions;
            var icons = EntityInfoSetModel.EntityIcons;
            var entityCounts = EntitySetModel.GetEntityInstanceCounts(entityTypes);
            // Two limit tables are read here. entityMaxCounts holds what the current Headquarters
            // level allows. entityMaxTotalCounts holds what the highest Headquarters level allows,
            // which is the largest key in its upgrade price table. Comparing the built count
            // against both tells "upgrade needed" apart from "all built".
            var HQLevel = EntitySetModel.GetEntityInstanceLevel(EntityType.Headquarters);
            var entityMaxCounts = EntityCountService.GetCumulativeEntityCounts(HQLevel);
            var totalLevel = EntityUpgradeService.GetUpgradeConfigEntry(EntityType.Headquarters).Price.GetMaxKey();
            var entityMaxTotalCounts = EntityCountService.GetCumulativeEntityCounts(totalLevel);

            // Tutorial ordering puts Tutorial.NeedEntityType first. Every other entry scores 0 if
            // it can still be built and 1 if it is locked by a missing limit, a zero limit, or a
            // reached limit, so buildable entries sort ahead of locked ones.
            if (Tutorial.Active)
            {
                entityTypes.Sort((a, b) =>
                {
                    if (a == b)
                        return 0;

                    if (a == Tutorial.NeedEntityType)
                        return -1;
                    if (b == Tutorial.NeedEntityType)
                        return 1;

                    int aScore = 0;
                    int bScore = 0;
                    if (!entityMaxCounts.ContainsKey(a) || entityMaxCounts[a] == 0 || entityCounts[a] >= entityMaxTotalCounts[a] || entityCounts[a] >= entityMaxCounts[a])
                        aScore = 1;
                    if (!entityMaxCounts.ContainsKey(b) || entityMaxCounts[b] == 0 || entityCounts[b] >= entityMaxTotalCounts[b] || entityCounts[b] >= entityMaxCounts[b])
                        bScore = 1;

                    return aScore.CompareTo(bScore);
                });
            }
            // The button order and the scripts slot both follow the sorted index. The sorted list
            // is therefore what decides where each button appears.
            for (int entityTypeIndex = 0; entityTypeIndex < entityTypes.Count; entityTypeIndex++)
            {
                var entityType = entityTypes[entityTypeIndex];
                bool isEntityBuildable = true;

                // Types with no entry in entityMaxCounts get no button, and their slot in scripts
                // stays empty.
                if (entityMaxCounts.ContainsKey(entityType))
                {
                    var infoDescription = descriptions[entityType];
                    var icon = icons[entityType];
                    var countDescription = EntityCountService.GetEntityCountDescription(entityType);
                    var entityCount = entityCounts[entityType];
                    // Looks up the Headquarters key for entityCount + 1, which is the next
                    // instance to be built. It is shown as hqLevel + 1. For example, with 2 built,
                    // it reports the level that allows a third.
                    var hqLevel = countDescription.Counts.GetKeyForCumulativeValue(entityCount + 1);

                    var currencyType = CurrencyType.None;
                    var price = 0;
                    var time = 0f;
                    if (entityType == EntityType.BuildersDock)
                    {
                        // The Builders Dock config is indexed by how many docks already exist, so
                        // the price and time apply to the next dock. Its Time is used directly as
                        // seconds.
                        var config = GameConfigs.Get<BuilderConfigEntry>(entityCount);
                        currencyType = config.CurrencyType;
                        price = config.Price;
                        time = config.Time;
                    }
                    else
                    {
                        var config = GameConfigs.Get<ConstructionConfigEntry>(entityType);
                        currencyType = config.CurrencyType;
                        price = CostService.GetReducedBuildingCost(config.Price);
                        // Building config time is multiplied by 60 before it is treated as
                        // seconds. For example, 5 becomes 300 s. Research reduction is applied to
                        // that value first, and the VIP reduction is applied to the result.
                        time = VipService.GetReducedConstructionTime(ResearchService.GetReducedConstructionTime(config.Time * 60.0f));
                    }

                    var currencyAmount = CurrencySetModel.GetCurrencyAmount(currencyType);
                    var buildTimeSpan = TimeSpan.FromSeconds(time);
                    var buildTimeString = TimeViewExtension.DisplayTime(buildTimeSpan);

                    var button = view.CreateButton();
                    // Puts the button's click sound at the button's index. The view's existing
                    // scripts are appended after the last entity index further down.
                    scripts.SetValue(button.GetComponentInChildren<ButtonClickSound>(), entityTypeIndex);
                    button.gameObject.name = string.Format("ShopEntityButton ({0})", entityTypeIndex);
                    button.EntityType = entityType;

                    if (NewEntityModel.NewEntities.ContainsKey(entityType))
                    {
                        var newEntityMutableModel = NewEntityModel.NewEntities[entityType];
                        button.SetNew(LocalizationModel.GetLocalizedValue("New"), newEntityMutableModel.Count, newEntityMutableModel.IsNew);
                    }
                    button.SetBackgroundImage(AtlasHelper.GetSprite(ShopMenuModel.GetCategoryBackground(view.Category)));
                    button.SetNameText(infoDescription.NameText);
                    button.SetBuildTime(buildTimeString);
                    button.SetDescription(LocalizationModel.GetLocalizedValue(infoDescription.DescriptionText));
                    button.SetAnimatorState(!Tutorial.Active);
                    button.SetCountText(string.Format("{0}/{1}", entityCount, entityMaxCounts[entityType]), LocalizationModel.GetLocalizedValue("Built"));

                    // The checks run in a fixed order, and the first match wins. A limit of 0
                    // means first-time locked. Reaching the highest-level limit means all are
                    // built. Reaching the current-level limit means the Headquarters must be
                    // upgraded. For example, if the current limit is 2 and the top limit is 4, a
                    // count of 2 asks for an upgrade and a count of 4 reports all built.
                    if (entityMaxCounts[entityType] == 0)
                    {
                        button.SetLocked(ShopEntityButton.LockedType.FirstTimeLocked);
                        button.Clicked += OnButtonClicked_RequireLevel;
                    }
                    else if (entityCount >= entityMaxTotalCounts[entityType])
                    {
                        button.SetLocked(ShopEntityButton.LockedType.Locked);
                        button.Clicked += OnButtonClicked_AllBuilt;
                    }
                    else if (entityCount >= entityMaxCounts[entityType])
                    {
                        button.SetLocked(ShopEntityButton.LockedType.Locked);
                        button.Clicked += OnButtonClicked_RequireLevel;
                    }
                    else if (Tutorial.Active && Tutorial.NeedEntityType != EntityType.None && entityType != Tutorial.NeedEntityType)
                    {
                        button.SetLocked(ShopEntityButton.LockedType.Locked);
                    }
                    else
                    {
                        // isEntityBuildable stays true for every locked branch and becomes false
                        // only here. Below, true selects the grayscale icon and the alternate
                        // price icon.
                        isEntityBuildable = false;
                        button.SetLocked(ShopEntityButton.LockedType.Unlocked);
                        button.Clicked += OnEntityButtonClicked;
                    }

                    var priceIcon = CurrencySetModel.GetIcon(currencyType, isEntityBuildable);

                    button.SetIcon(AtlasHelper.GetSprite(isEntityBuildable ? icon.PathGrayscale : icon.Path));
                    // The cost is flagged only for an unlocked entry the player cannot currently
                    // afford.
                    button.SetCost(priceIcon, price, (currencyAmount < price && !isEntityBuildable));
                    button.SetRequiredLevel(string.Format("Level {0}\n Headquarters  Required", hqLevel + 1));
                    button.Button.GetComponent<Hintable>().HintId = infoDescription.NameText;
                }
            }
            // Appends the view's original sound scripts after the entity slots, replaces the
            // array, and re-initializes the sounds with the merged list.
            view.soundScripts.CopyTo(scripts, entityTypes.Count);
            view.soundScripts = scripts;
            view.InitializeSoundScripts();
        }
        /// <summary>
        /// Does nothing here. A subclass can override it to close its own view after a purchase
        /// starts.
        /// </summary>
        protected virtual void CloseView()
        { }

        /// <summary>
        /// Starts the purchase and clears the entity's "new" marker before closing.
        /// </summary>
        void OnEntityButtonClicked(EntityType entityType)
        {
            BeginEntityPurchaseSignal.Dispatch(entityType);
            RemoveNewEntitySignal.Dispatch(entityType);
            CloseView();
        }

        void OnButtonClicked_AllBuilt(EntityType entityType)
        {
            ConstructAlertMessageSignal.Dispatch(AlertMessageType.AllBuildingsBuilt, new List<object>());
        }

        /// <summary>
        /// Computes the required level the same way the button label does and sends it to the alert
        /// as hqLevel + 1. It then clears the "new" marker.
        /// </summary>
        void OnButtonClicked_RequireLevel(EntityType entityType)
        {
            var entityCount = EntitySetModel.GetEntityInstanceCount(entityType);
            var hqLevel = EntityCountService.GetEntityCountDescription(entityType).Counts.GetKeyForCumulativeValue(entityCount + 1);

            ConstructAlertMessageSignal.Dispatch(AlertMessageType.UpgradeHeadquartersToLvl,
                                                 new List<object>()
                                                 {
                                                     hqLevel + 1
                                                 });
            RemoveNewEntitySignal.Dispatch(entityType);
        }
    }
}
