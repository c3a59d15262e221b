/*
 * Lists, for the level the selected headquarters would reach next, every entity type that
 * GetNonZeroEntityCounts returns for that level, as panels in the view. Types whose cumulative
 * count through the current level is zero are loaded first and marked with the localized New text;
 * the remaining types follow showing their count. When the next level would exceed the maximum,
 * nothing is loaded.
 */
using jalnemex.core.extensions;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.count;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.localization;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using System.Linq;

namespace jalnemex.strategy.scene.userInterface
{
    public class HeadquartersUpgradeDescriptionPanelMediator : Mediator
    {
        #region Instance requirements

        [Inject]
        public HeadquartersUpgradeDescriptionPanelView View { get; set; }

        [Inject]
        public EntityCountSetModel EntityCountSetModel { get; set; }

        [Inject]
        public EntityUpgradeSetModel EntityUpgradeSetModel { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public StorageSetModel StorageSetModel { get; set; }

        [Inject]
        public EntityInfoViewSetModel EntityInfoSetModel { get; set; }

        [Inject]
        public LocalizationModel LocalizationModel { get; set; }

        [Inject]
        public AtlasHelper AtlasHelper { get; set; }

        #endregion

        #region Mediator overrides

        public override void OnRegister()
        {
            var headquartersInstance = EntityService.GetSelectedInstance();
            // Example: a level 3 headquarters previews level 4.
            int newLevel = headquartersInstance.Level + 1;
            int min = 0;
            int max = EntityUpgradeSetModel.GetEntityUpgradeDescription(headquartersInstance.Type).LevelMax;


            // At max level nothing is shown; for example, level 10 with a max of 10 gives newLevel
            // 11, which fails this test.
            if (newLevel <= max)
            {
                var nonZeroCounts = EntityCountSetModel.GetNonZeroEntityCounts(newLevel);
                // Counts through the current level let the loop below tell which types first
                // appear at newLevel.
                var cumulativeCounts = EntityCountSetModel.GetCumulativeEntityCounts(newLevel - 1);

                var newEntityTypes = new List<EntityType>();

                foreach (var pair in nonZeroCounts)
                {
                    // A type with a zero count so far is unlocked for the first time by this
                    // upgrade.
                    if (cumulativeCounts[pair.Key] == 0)
                        newEntityTypes.Add(pair.Key);
                }

                // New types get their panels in a first pass, so they are added under the parent
                // before the others.
                foreach (var newEntityType in newEntityTypes)
                {

                    var iconModel = EntityInfoSetModel.EntityIcons[newEntityType];

                    // The count is passed but not shown, because the view displays the New label
                    // for new types.
                    View.LoadUnlockedEntityPanel(AtlasHelper.GetSprite(iconModel.Path),
                                                 nonZeroCounts[newEntityType],
                                                 true,
                                                 LocalizationModel.GetLocalizedValue(LocalizationTermType.New));
                }

                foreach (var pair in nonZeroCounts)
                {
                    // Skips types already shown as new, so each type gets a single panel.
                    if (newEntityTypes.Contains(pair.Key))
                        continue;

                    var iconModel = EntityInfoSetModel.EntityIcons[pair.Key];

                    View.LoadUnlockedEntityPanel(AtlasHelper.GetSprite(iconModel.Path),
                                                 pair.Value,
                                                 false,
                                                 string.Empty);
                }
            }
        }

        public override void OnRemove()
        {
            
        }

        #endregion
    }
}
