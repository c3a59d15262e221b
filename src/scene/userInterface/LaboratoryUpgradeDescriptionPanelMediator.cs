/*
 * Fills the laboratory upgrade preview for the level the selected entity would reach next. It adds
 * one panel per research unlocked at that level, skipping AllianceDonations, with a signed
 * percentage, then one panel per army research whose unit type has data. Clicking a panel's info
 * button dispatches the research selection and opens either the army-troop upgrade screen or the
 * research upgrade screen.
 */
using jalnemex.core.collections;
using jalnemex.core.extensions;
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.army.controller;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.entity.upgrade;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    public class LaboratoryUpgradeDescriptionPanelMediator : Mediator
    {
        [Inject]
        public LaboratoryUpgradeDescriptionPanelView View { get; set; }

        [Inject]
        public EntityUpgradeSetModel EntityUpgradeSetModel { get; set; }

        [Inject]
        public EntityInfoViewSetModel EntityInfoViewSetModel { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public ResearchService ResearchService { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public IComponentRepository<UnitTypeData, EntityType> UnitTypeDatas { get; set; }

        [Inject]
        public AtlasHelper AtlasHelper { get; set; }

        [Inject]
        public SelectResearchSignal SelectResearchSignal { get; set; }

        [Inject]
        public SelectArmyTroopTypeSignal SelectArmyTroopTypeSignal { get; set; }

        #region Mediator overrides

        public override void OnRegister()
        {
            // Paired with the unsubscribe in OnRemove.
            View.InfoButtonClicked += HandleInfoButtonClicked;

            var headquartersInstance = EntityService.GetSelectedInstance();
            int laboratoryLevel = headquartersInstance.Level;
            int newLevel = laboratoryLevel + 1;
            int max = EntityUpgradeSetModel.GetEntityUpgradeDescription(headquartersInstance.Type).LevelMax;

            // When the current level is already the maximum, no panels are loaded.
            if (newLevel <= max)
            {
                // Each entry's value is used below as the key into that research's Improvement
                // values.
                var researchLevels = ResearchService.GetUnlockedResearchLevels(newLevel);

                foreach (var researchLevel in researchLevels)
                {
                    if (researchLevel.Key == ResearchType.AllianceDonations)
                        continue;

                    var researchImprovementModel = ResearchService.GetImprovementDescriptions(researchLevel.Key);
                    var researchInfoModel = ResearchService.GetInfoDescriptions(researchLevel.Key);
                    var improvement = researchImprovementModel.Improvement.TryGet(researchLevel.Value);

                    // Defaults to a decrease; for example, an improvement of 5 formats as -5%, or
                    // as +5% when Increase is true.
                    string directionStr = "-{0}%";

                    if (researchInfoModel.Increase == true)
                    {
                        directionStr = "+{0}%";
                    }

                    // Research icons are loaded from Resources rather than the atlas used for unit
                    // icons; EntityType.None marks a panel that is not tied to an army unit.
                    View.LoadUnlockedEntityPanel(Resources.Load<Sprite>(researchInfoModel.IconPath),
                                                 string.Format(directionStr, improvement),
                                                 researchLevel.Key,
                                                 EntityType.None);
                }

                // Army research unlocked at newLevel, keyed by unit type.
                var armyResearchLevels = ResearchService.GetUnlockedArmyResearchLevels(newLevel);

                foreach (var armyResearch in armyResearchLevels)
                {
                    var hasValue = UnitTypeDatas.ExistsByOwner(armyResearch.Key);

                    // Unit types without UnitTypeData get no panel.
                    if (hasValue == false)
                        continue;

                    var iconModel = EntityInfoViewSetModel.EntityIcons.TryGet(armyResearch.Key);

                    // ResearchType.ArmyTroop plus the unit type lets the click handler open the
                    // army upgrade screen for that unit.
                    View.LoadUnlockedEntityPanel(AtlasHelper.GetSprite(iconModel.Path),
                                                  "New Level",
                                                  ResearchType.ArmyTroop,
                                                  armyResearch.Key);
                }
            }
        }

        public override void OnRemove()
        {
            View.InfoButtonClicked -= HandleInfoButtonClicked;
        }

        #endregion

        /// <summary>
        /// Called through the view's InfoButtonClicked with the values the panel was loaded with.
        /// </summary>
        private void HandleInfoButtonClicked(ResearchType type, EntityType armyType)
        {
            // The research selection is dispatched on every click, before the screen switch.
            SelectResearchSignal.Dispatch(type);

            // Army-troop research also selects the unit type and shows ArmyEntityUpgrade; every
            // other research type shows ResearchUpgrade.
            if (type == ResearchType.ArmyTroop)
            {
                SelectArmyTroopTypeSignal.Dispatch(armyType);
                UIController.Show(UserInterfaceStateType.ArmyEntityUpgrade);
            }
            else
            {
                UIController.Show(UserInterfaceStateType.ResearchUpgrade);
            }
        }
    }
}
