/*
 * Builds the list of what the selected building's next upgrade unlocks and handles clicks on those
 * rows. On enable it takes a pooled ViewData and list, fills them by building type (headquarters,
 * army laboratory or training center), hands them to the view and returns both to their pools.
 * Each row's ID decides what a click does: a research/troop pair opens the troop or research
 * upgrade screen, and a bare entity type opens troop info. The click callback is attached on
 * enable and detached on disable.
 */
using System;
using System.Collections.Generic;
using jalnemex.core.collections;
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.army.controller;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.count;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.localization;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    public class UpgradeDescriptionUnlockPanelsMediator : Mediator
    {
        [Inject] public UpgradeDescriptionUnlockPanels View { get; set; }
        [Inject] public EntityService EntityService { get; set; }
        [Inject] public EntityUpgradeService EntityUpgradeService { get; set; }
        [Inject] public EntityCountService EntityCountService { get; set; }
        /// <summary>
        /// Same type as EntityInfoViewSetModel below; headquarters and training center rows read
        /// icons from this one, laboratory rows from the other.
        /// </summary>
        [Inject] public EntityInfoViewSetModel EntityInfoSetModel { get; set; }
        [Inject] public LocalizationModel LocalizationModel { get; set; }
        [Inject] public AtlasHelper AtlasHelper { get; set; }
        [Inject] public ResearchService ResearchService { get; set; }
        [Inject] public EntityInfoViewSetModel EntityInfoViewSetModel { get; set; }
        /// <summary>
        /// Used only to check whether a troop type has unit data before a laboratory row is made
        /// for it.
        /// </summary>
        [Inject] public IComponentRepository<UnitTypeData, EntityType> UnitTypeDatas { get; set; }
        [Inject] public SelectArmyTroopTypeSignal SelectArmyTroopTypeSignal { get; set; }
        [Inject] public UIControllerNew UIController { get; set; }
        /// <summary>
        /// Keyed by training center level and looked up for the level after the current one.
        /// </summary>
        [Inject] public IComponentRepository<UnitUnlockData, int> UnitUnlockDatas { get; set; }

        public void OnEnable()
        {
            EntityMutableModel entityModel = EntityService.GetSelectedInstance();

            // With nothing selected, no data is built and the click callback is not attached.
            if (entityModel == null)
            {
                return;
            }

            // Both objects come from pools and go back to them at the end of this method, so the
            // view may use them only during SetViewDatas.
            UpgradeDescriptionUnlockPanels.ViewData item = SharedPools.Default<UpgradeDescriptionUnlockPanels.ViewData>().Allocate();
            item.ViewDatas = ListPool<UnlockedEntityPanelView.ViewData>.Allocate();


            // Any other building type leaves the list empty and the header unset, and the view
            // still receives the empty data.
            switch (entityModel.Type)
            {
                case EntityType.Headquarters:
                    FillHeadquartersUnlockViewData(entityModel, item);
                    break;
                case EntityType.ArmyLaboratory:
                    FillLaboratoryUnlockViewData(entityModel, item);
                    break;
                case EntityType.TrainingCenter:
                    FillTrainingCenterUnlockViewData(entityModel, item);
                    break;
                default: break;
            }

            View.SetViewDatas(item);
            // The callback is assigned rather than added, so repeated enables never stack
            // handlers.
            View.OnButtonClicked = OnButtonClicked;
            // The list is freed through the item's field before the item itself returns to its
            // pool.
            ListPool<UnlockedEntityPanelView.ViewData>.Free(ref item.ViewDatas);
            SharedPools.Default<UpgradeDescriptionUnlockPanels.ViewData>().Free(ref item);
        }

        public void OnDisable()
        {
            View.OnButtonClicked = null;
        }

        private void OnButtonClicked(UnlockedEntityPanelView.ViewData viewData)
        {
            // ID holds a boxed value whose type picks the action; rows built without an ID, as the
            // headquarters rows are, match neither check, and clicks on them do nothing.
            bool isLabVariant = viewData.ID is KeyValuePair<ResearchType, EntityType>;

            if (isLabVariant)
            {
                var variantModel = (KeyValuePair<ResearchType, EntityType>) viewData.ID;
                HandleInfoButtonClicked(variantModel.Key, variantModel.Value);
                return;
            }

            // Training center rows carry a bare EntityType: the troop type is selected, then the
            // army entity info screen opens.
            if (viewData.ID is EntityType)
            {
                var type = (EntityType)viewData.ID;

                SelectArmyTroopTypeSignal.Dispatch(type);
                UIController.Show(UserInterfaceStateType.ArmyEntityInfo);
                return;
            }
        }

        /// <summary>
        /// Research rows carry EntityType.None as armyType and go to the general research screen.
        /// Laboratory troop rows carry ResearchType.ArmyTroop with the troop type, which is
        /// selected before the troop upgrade screen opens.
        /// </summary>
        private void HandleInfoButtonClicked(ResearchType type, EntityType armyType)
        {
            switch (type)
            {
                case ResearchType.ArmyTroop:
                    // Select troop type
                    SelectArmyTroopTypeSignal.Dispatch(armyType);
                    UIController.Show(UserInterfaceStateType.ArmyEntityUpgrade);
                    break;
                default:
                    UIController.Show(UserInterfaceStateType.ResearchUpgrade);
                    break;
            }
        }

        /// <summary>
        /// Lists what the laboratory's next level unlocks: research improvements first, then troop
        /// types whose blueprint levels rise.
        /// </summary>
        private void FillLaboratoryUnlockViewData(EntityMutableModel entityModel, UpgradeDescriptionUnlockPanels.ViewData item)
        {
            int currentLevel = entityModel.Level;
            int nextLevel = currentLevel + 1;
            int maxLevel = EntityUpgradeService.GetUpgradeConfigEntry(entityModel.Type).Price.GetMaxKey();

            // At the top level, for example level 5 with a highest price key of 5, nextLevel 6
            // exceeds it and no rows are added.
            if (nextLevel > maxLevel)
            {
                return;
            }

            // Maps each research type to the level it reaches at nextLevel.
            Dictionary<ResearchType, int> unlockedResearches = ResearchService.GetUnlockedResearchLevels(nextLevel);

            foreach (var unlockedResearch in unlockedResearches)
            {
                // This research type gets no row; only this entry is skipped.
                if (unlockedResearch.Key == ResearchType.AllianceDonations)
                {
                    continue;
                }

                ResearchImprovementImmutableModel improvementConfig = ResearchService.GetImprovementDescriptions(unlockedResearch.Key);
                ResearchInfoImmutableModel infoViewData = ResearchService.GetInfoDescriptions(unlockedResearch.Key);
                // The improvement is read at the research's unlocked level; a value of 5 gives
                // "-5%", or "+5%" when the info marks the research as an increase.
                float researchImprovementDescriptionValue = improvementConfig.Improvement.TryGet(unlockedResearch.Value);
                string researchImprovementDescriptionString = "-{0}%";

                if (infoViewData.Increase)
                {
                    researchImprovementDescriptionString = "+{0}%";
                }

                // The header is set inside the loop, so it appears only when at least one research
                // row is added; troop rows below never set it.
                item.Header = "Research unlocked:";
                item.ViewDatas.Add(new UnlockedEntityPanelView.ViewData()
                {
                      CountText = string.Empty, DisplayNew = false, Sprite = Resources.Load<Sprite>(infoViewData.IconPath), Description = string.Format(researchImprovementDescriptionString, researchImprovementDescriptionValue), ID = new KeyValuePair<ResearchType, EntityType>(unlockedResearch.Key, EntityType.None), InfoActive = true
                });
            }

            // Maps each troop type to the blueprint level it reaches at nextLevel; only the keys
            // are used.
            Dictionary<EntityType, int> unlockedArmyBlueprintsLevels = ResearchService.GetUnlockedArmyResearchLevels(nextLevel);


            foreach (var pair in unlockedArmyBlueprintsLevels)
            {
                // Troop types without unit data get no row.
                if (UnitTypeDatas.ExistsByOwner(pair.Key))
                {
                    EntityIconImmutableModel entityIconModel = EntityInfoViewSetModel.EntityIcons.TryGet(pair.Key);
                    // The ID pairs ResearchType.ArmyTroop with the troop type, so a click selects
                    // that troop and opens its upgrade screen.
                    item.ViewDatas.Add(new UnlockedEntityPanelView.ViewData()
                    {
                        CountText = string.Empty, DisplayNew = false, Sprite = AtlasHelper.GetSprite(entityIconModel.Path), Description = "New Level", ID = new KeyValuePair<ResearchType, EntityType>(ResearchType.ArmyTroop, pair.Key), InfoActive = true

                    });
                }
            }
        }

        /// <summary>
        /// Lists, for the headquarters' next level, buildings that appear for the first time,
        /// buildings with a nonzero count there, and buildings with new upgrades. It returns false
        /// with no rows at the top level and true otherwise; OnEnable ignores the result.
        /// </summary>
        protected bool FillHeadquartersUnlockViewData(EntityMutableModel entityModel, UpgradeDescriptionUnlockPanels.ViewData buffer)
        {
            // Holds the level after the current one: a headquarters at level 3 gives 4, which is
            // compared with the highest price key.
            int currentLevel = entityModel.Level + 1;
            int maxLevel = this.EntityUpgradeService.GetUpgradeConfigEntry(entityModel.Type).Price.GetMaxKey();

            if (currentLevel > maxLevel)
            {
                return false;
            }

            // Counts at the target level, limited to types with a nonzero count.
            Dictionary<EntityType, int> entityCounts = this.EntityCountService.GetNonZeroEntityCounts(currentLevel);
            // Cumulative counts up to the current level. A type with count 1 at level 4 but
            // cumulative 0 at level 3 is treated as new.
            Dictionary<EntityType, int> existingEntityCounts = this.EntityCountService.GetCumulativeEntityCounts(currentLevel - 1);

            Dictionary<EntityType, int> existingEntityUpgrades = this.EntityUpgradeService.GetNewEntityUpgrades(currentLevel);
            List<EntityType> newEntityTypes = new List<EntityType>();
            buffer.Header = "Unlock buildings and upgrades:";

            foreach (var entityCount in entityCounts)
            {
                if (existingEntityCounts[entityCount.Key] == 0)
                {
                    newEntityTypes.Add(entityCount.Key);
                }
            }

            // New types come first, each with the localized New tag and its count, for example
            // "x1".
            foreach (EntityType newEntityType in newEntityTypes)
            {
                EntityIconImmutableModel entityIcon = this.EntityInfoSetModel.EntityIcons[newEntityType];

                buffer.ViewDatas.Add(new UnlockedEntityPanelView.ViewData()
                {
                     DisplayNew = true, CountText = string.Format("x{0}", entityCounts[newEntityType]), NewText = LocalizationModel.GetLocalizedValue(LocalizationTermType.New), Sprite = this.AtlasHelper.GetSprite(entityIcon.Path), Description = string.Empty
                });
            }

            // The remaining types follow without the tag; the Contains check keeps each type to
            // one row.
            foreach (var entityCountPair in entityCounts)
            {
                if (newEntityTypes.Contains(entityCountPair.Key))
                {
                    continue;
                }

                EntityIconImmutableModel entityIcon = this.EntityInfoSetModel.EntityIcons[entityCountPair.Key];

                buffer.ViewDatas.Add(new UnlockedEntityPanelView.ViewData()
                {
                     DisplayNew = false, CountText = string.Format("x{0}", entityCountPair.Value), NewText = string.Empty, Sprite = this.AtlasHelper.GetSprite(entityIcon.Path)
                });
            }

            // Upgrade rows show an icon with UpgradeCount and no count text.
            foreach (var entityUpgradePair in existingEntityUpgrades)
            {
                EntityIconImmutableModel entityIcon = this.EntityInfoSetModel.EntityIcons[entityUpgradePair.Key];

                buffer.ViewDatas.Add(new UnlockedEntityPanelView.ViewData()
                {
                     Sprite = this.AtlasHelper.GetSprite(entityIcon.Path), UpgradeInfoActive = true, UpgradeCount = entityUpgradePair.Value
                });
            }

            return true;
        }

        /// <summary>
        /// Lists the troops unlocked at the training center's next level, each clickable for troop
        /// info. With no config, or at the last level, it adds nothing and still returns true.
        /// </summary>
        protected bool FillTrainingCenterUnlockViewData(EntityMutableModel entityModel, UpgradeDescriptionUnlockPanels.ViewData buffer)
        {
            int currentLevel = entityModel.Level;
            int maxLevel = EntityUpgradeService.GetUpgradeConfigEntry(entityModel.Type).Price.GetMaxKey();

            UpgradeConfigEntry upgradeConfig = EntityUpgradeService.GetUpgradeConfigEntry(entityModel.Type);

            if (upgradeConfig != null)
            {
                bool isLast = upgradeConfig.IsMaxLevelReached(currentLevel);

                if (!isLast)
                {
                    buffer.Header = "Unlock troops:";
                    // Unlock data is looked up by the next level, so level 2 reads the entry owned
                    // by 3.
                    UnitUnlockData unlockData = UnitUnlockDatas.GetByOwner(currentLevel + 1);
                    IList<EntityType> unitsUnlocked = unlockData.Units;

                    for (int i = 0; i < unitsUnlocked.Count; i++)
                    {
                        EntityType unlockedUnit = unitsUnlocked[i];
                        EntityIconImmutableModel entityIcon = EntityInfoSetModel.EntityIcons.TryGet(unlockedUnit);
                        
                        // Each row carries the unit type as ID and sets InfoActive, which routes
                        // clicks to the army entity info screen.
                        buffer.ViewDatas.Add(new UnlockedEntityPanelView.ViewData()
                        {
                             DisplayNew = true, CountText = string.Empty, NewText = LocalizationModel.GetLocalizedValue(LocalizationTermType.New), Sprite = this.AtlasHelper.GetSprite(entityIcon.Path), ID = unlockedUnit, Description = string.Empty, InfoActive = true
                        });
                    }
                }
            }

            return true;
        }
    }
}
