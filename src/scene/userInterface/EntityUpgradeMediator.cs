/*
 * Fills the entity upgrade window for the currently selected entity and routes the window's button
 * clicks. On enable it reads the selected instance and gathers data from the injected services:
 * the upgrade config, prices, the headquarters cap, power and times. It builds one
 * EntityUpgradeView.ViewData, pushes it to the view and then sets the icons. The upgrade button
 * records a builder work type and dispatches the purchase confirmation. The instant button records
 * the instant work type and requests a confirmation popup. Each handler reads the selected entity
 * again instead of keeping it.
 */
using System;
using jalnemex.core.collections;
using jalnemex.core.extensions;
using jalnemex.core.repositories;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.builder;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.localization;
using jalnemex.strategy.power;
using jalnemex.strategy.services;
using jalnemex.strategy.sound;
using jalnemex.strategy.vip;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    public class EntityUpgradeMediator : UIMediator
    {
        [Inject] public EntityUpgradeView View { get; set; }
        [Inject] public EntitySetModel EntitySetModel { get; set; }
        [Inject] public EntityService EntityService { get; set; }
        [Inject] public EntityInfoViewSetModel EntityInfoSetModel { get; set; }
        [Inject] public LocalizationModel LocalizationModel { get; set; }
        [Inject] public UIControllerNew UIController { get; set; }
        [Inject] public Selection Selection { get; set; }


        [Inject] public ConfirmSelectedEntityUpgradePurchaseSignal ConfirmSelectedEntityUpgradePurchaseSignal { get; set; }
        [Inject] public TimeViewExtension TimeViewExtension { get; set; }
        [Inject] public CurrencySetModel CurrencySetModel { get; set; }
        [Inject] public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }
        [Inject] public ResearchService ResearchService { get; set; }

        [Inject] public IComponentRepository<StatisticPanelData, EntityType> StatisticPanelDatas { get; set; }

        [Inject] public IComponentRepository<DescriptionPanelData, EntityType> DescriptionPanelDatas { get; set; }

        [Inject] public TimeConversionSetModel TimeConversionSetModel { get; set; }

        [Inject] public PurchaseModel PurchaseModel { get; set; }
        [Inject] public PowerService PowerService { get; set; }

        [Inject] public RequestConfirmationPopupSignal RequestConfirmationPopupSignal { get; set; }
        [Inject] public VipService VipService { get; set; }

        [Inject] public CostService CostService { get; set; }
        [Inject] public EntityUpgradeService EntityUpgradeService { get; set; }

        public void OnEnable()
        {
            var entity = EntityService.GetSelectedInstance();

            // With no selected entity, the method returns before subscribing. The later -= calls
            // in OnDisable are then no-ops for C# events.
            if (entity == null)
            {
                return;
            }

            View.UpgradeButtonClicked += HandleUpgradeButtonClicked;
            View.InstantButtonClicked += HandleInstantButtonClicked;
            View.CloseButtonClicked   += HandleCloseButtonClicked;

            var headquartersLevel = EntitySetModel.GetEntityInstanceLevel(EntityType.Headquarters);
            var level             = entity.Level;
            // Price, power, upgrade time and sprite are all looked up for nextLevel, the level the
            // entity is being upgraded to.
            var nextLevel         = level + 1;

            var entityInfoViewData      = EntityInfoSetModel.EntityInfoViewDescriptions[entity.Type];
            var descriptionPanelData    = DescriptionPanelDatas.GetByOwner(entity.Type);
            var statisticPanelData      = StatisticPanelDatas.GetByOwner(entity.Type);
            var entityUpgradeDescription= EntityUpgradeService.GetUpgradeConfigEntry(entity.Type);

            var maxLevelReached         = entityUpgradeDescription.IsMaxLevelReached(level);
            var currencyAmount          = CurrencySetModel.GetCurrencyAmount(entityUpgradeDescription.CurrencyType);
            var price                   =  entityUpgradeDescription.Price.TryGet(nextLevel);
            var upgradeCurrencyPrice    = price;
            // The discounted price feeds the shown price and the instant cost. The undiscounted
            // upgradeCurrencyPrice is used only for the saved percentage.
            var discountPrice           = CostService.GetReducedBuildingCost(price, false);
            
            var maxUpgradeDescription   = EntityUpgradeService.GetMaxUpgradeDescription(entity.Type);
            // The MaxUpgrade value at the current headquarters level is compared with the entity's
            // level. With a value of 4, an entity at level 3 passes and one at level 4 does not.
            var maxHeadquarterModel     = maxUpgradeDescription.MaxUpgrade.TryGet(headquartersLevel);
            var headquartersLevelRequirementFullfilled = level  < maxHeadquarterModel;

            var power           = PowerService.GetEntityPowerAtLevel(entity.Type, nextLevel);
            // The research level of ConstructionTime. A value above zero turns on the
            // original-time line in the view.
            var constructionTime= ResearchService.GetResearchLevel(ResearchType.ConstructionTime);

            var upgradeTimeSeconds      = entityUpgradeDescription.GetUpgradeTimeInSeconds(nextLevel);
            // Research reduces the raw time first, and VIP bonuses then reduce that result.
            // original keeps the raw config time for comparison.
            var vipReducedUpgradeTime   = VipService.GetReducedConstructionTime(ResearchService.GetReducedConstructionTime(upgradeTimeSeconds));

            var original   = TimeSpan.FromSeconds(upgradeTimeSeconds);
            var realTime               = TimeSpan.FromSeconds(vipReducedUpgradeTime);


            // SetViewData below writes these title fields and the original-time visibility again
            // from UpgradeTimeOriginalTimeActive, which checks only constructionTime > 0. Its
            // values are the ones left on screen.
            View.SetUpgradeTimeTitles("Original time", "Real time", LocalizationModel.GetLocalizedValue(LocalizationTermType.Upgrade_time),
                constructionTime > 0 || (VipService.IsVipSubscriptionActive() && VipService.GetCurrentVipLevelBonuses().ContainsKey(VipBonusType.ConstructionTime)));

            var instantPrice = PurchaseModel.GetCost(entityUpgradeDescription.CurrencyType, discountPrice);
            // The instant price is the currency value of the reduced time plus the discounted cost
            // converted by PurchaseModel. That sum is lowered by InstantDiscount and rounded up.
            // For example, 40 + 60 = 100 with a discount of 0.125 gives CeilToInt(87.5) = 88.
            var secondsTimeTransformed = TimeConversionSetModel.GetCurrencyAmountFromTimeInSeconds(vipReducedUpgradeTime);

            var rubyTimePrice          = secondsTimeTransformed + instantPrice;
            var totalInstantPrice      = Mathf.CeilToInt(rubyTimePrice * (1 - entityUpgradeDescription.InstantDiscount));

            var upgradeLevelHeaderText = string.Empty;
            // The template gets level + 2, one above nextLevel. An entity at level 3 shows 5. At
            // max level the header stays empty.
            if (!maxLevelReached)
            {
                var upgradeLevelTemplate = LocalizationModel.GetLocalizedValue(LocalizationTermType.Upgrade_to_level__0_QSTN);
                upgradeLevelHeaderText = string.Format(upgradeLevelTemplate, level + 2);
            }

            string noteWarningText;

            // The note shows the headquarters level returned for nextLevel, plus one. It is empty
            // whenever the cap check passes.
            if (!headquartersLevelRequirementFullfilled)
            {
                var requirement = EntityUpgradeService.GetRequiredHqLevel(entity.Type, nextLevel);
                noteWarningText = $"Note: You need to upgrade your Headquarter to level {requirement + 1}!";
            }
            else
            {
                noteWarningText = string.Empty;
            }
            
            // CanUpgradePrice is fixed to true here, so in the view the price text takes the
            // active or inactive color, never the warning color. At max level the upgrade price
            // text is empty.
            var viewData = new EntityUpgradeView.ViewData
            {
                SetUpgradeTimeTitleOriginal      =  "Original time",
                SetUpgradeTimeTitleReal          =  "Real time",
                SetUpgradeTimeTitleUpgrade       = LocalizationModel.GetLocalizedValue(LocalizationTermType.Upgrade_time),
                UpgradeTimeOriginalTimeActive        =  constructionTime > 0,
                UpgradeTimeOriginalTime          =  TimeViewExtension.DisplayTime(original),
                UpgradeTimeRealTime              =  TimeViewExtension.DisplayTime(realTime, showOnlyTheFirstUnits: 3),
                InstantUpgradePrice              =  totalInstantPrice.ToSpaceString(),
                WarningNote                      =  noteWarningText,
                Header                           =  upgradeLevelHeaderText,
                UpgradePriceActive               =  headquartersLevelRequirementFullfilled,
                CanUpgradePrice                  =  true,
                EntityName                       =  entityInfoViewData.GetName(level),
                Power                            =  $"+{power.ToSpaceString()}",
                EntityUpgradePrice               =  maxLevelReached ? string.Empty : discountPrice.ToSpaceString(),
                ButtonsInteractable              =  headquartersLevelRequirementFullfilled,
                LevelMaxReached                  =  maxLevelReached,
                StatisticPanelEnabled            =  true,
                SavedAmount                      = CostService.GetSavedPercentage(discountPrice, upgradeCurrencyPrice),
            };
            
            // The entity type enables at most one extra panel. Headquarters, TrainingCenter and
            // ArmyLaboratory get the unlock panel, and the listed types get the info panel. Any
            // other type leaves both flags false, so both panels are hidden.
            switch (entity.Type)
            {
                case EntityType.Headquarters:
                case EntityType.TrainingCenter:
                case EntityType.ArmyLaboratory:
                    viewData.UnlockPanelEnabled = true;
                    break;
                case EntityType.Turret:
                case EntityType.SniperTower:
                case EntityType.MineLauncher:
                case EntityType.OilTrap:
                case EntityType.AirDefence:
                case EntityType.GraveTrap:
                case EntityType.FlameThrower:
                case EntityType.SparkCloud:
                case EntityType.NapalmTrap:
                case EntityType.TeslaTower:
                case EntityType.TeslaCloud:
                case EntityType.RocketLauncher:
                    viewData.InfoPanelEnabled = true;
                    break;
            }

            View.SetViewData(viewData);

            // The icon is a resource path for nextLevel, so the window shows the sprite of the
            // level being upgraded to.
            View.SetEntityIcon(entityInfoViewData.GetSprite(nextLevel));
            // Both currency icons receive true when the headquarters cap blocks the upgrade.
            View.SetUpgradeCurrency(CurrencySetModel.GetIcon(entityUpgradeDescription.CurrencyType, !headquartersLevelRequirementFullfilled));
            View.SetInstantUpgradeCurrency(CurrencySetModel.GetIcon(CurrencyType.Ruby, !headquartersLevelRequirementFullfilled));

            
            RegisterHints();
        }

        /// <summary>
        /// Left empty: subscriptions and data filling happen in OnEnable, so the window is rebuilt
        /// each time it is shown.
        /// </summary>
        public override void OnRegister()
        {
        }

        public void OnDisable()
        {
            View.UpgradeButtonClicked -= HandleUpgradeButtonClicked;
            View.CloseButtonClicked -= HandleCloseButtonClicked;
            View.InstantButtonClicked -= HandleInstantButtonClicked;
            
            RemoveHints();
        }


        private void HandleUpgradeButtonClicked()
        {
            var entity = EntityService.GetSelectedInstance();
            if (entity != null)
            {
                var entityUpgradeDescription = EntityUpgradeService.GetUpgradeConfigEntry(entity.Type);

                var currencyAmount = CurrencySetModel.GetCurrencyAmount(entityUpgradeDescription.CurrencyType);
                // The discounted price is computed the same way as in OnEnable, so the
                // affordability check matches the displayed price.
                var discountPrice = CostService.GetReducedBuildingCost(entityUpgradeDescription.Price.TryGet(entity.Level + 1), false);

                Selection.SelectedBuilderWork = BuilderWorkType.UpgradeEntity;

                // The signal carries no arguments, so the chosen work type travels through
                // Selection and must be set before dispatching.
                ConfirmSelectedEntityUpgradePurchaseSignal.Dispatch();

                // The window closes only when the currency covers the discounted price. Otherwise
                // it stays open after the dispatch.
                if (currencyAmount >= discountPrice)
                {
                    UIController.Hide(UserInterfaceStateType.EntityUpgrade);
                }
            }
        }

        private void HandleInstantButtonClicked()
        {
            var entity = EntityService.GetSelectedInstance();
            if (entity != null)
            {
                Selection.SelectedBuilderWork = BuilderWorkType.InstantUpgradeEntity;
                RequestConfirmationPopupSignal.Dispatch(ConfirmationType.BuildingUpgradeNow);
            }

            // Unlike the upgrade button, this hides the window even when no entity is selected,
            // and it checks no currency.
            UIController.Hide(UserInterfaceStateType.EntityUpgrade);
        }

        private void HandleCloseButtonClicked()
        {
            UIController.Hide(UserInterfaceStateType.EntityUpgrade);
        }

        private void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }
    }
}
