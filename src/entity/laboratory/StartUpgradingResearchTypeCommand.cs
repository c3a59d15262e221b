/*
 * Starts a research in the selected laboratory. It runs only when an entity is selected and that
 * laboratory is Idle with no research recorded; otherwise it returns without doing anything. It
 * works out the duration in minutes, stores the research on the laboratory model and then
 * announces the change. The order of the announcements is: state transition to Researching,
 * started signal, save, server update request and telemetry.
 */
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.http;
using jalnemex.strategy.telemetry;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.laboratory
{
    public class StartUpgradingResearchTypeCommand : Command 
    {
        #region Injections

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public ResearchService ResearchService { get; set; }

        [Inject]
        public ExecuteLaboratoryStateTransitionSignal ExecuteLaboratoryStateTransitionSignal { get; set; }

        [Inject]
        public ResearchTypeUpgradeStartedSignal ResearchTypeUpgradeStartedSignal { get; set; }

        [Inject]
        public SaveLaboratorySetModelSignal SaveLaboratorySetModelSignal { get; set; }

        [Inject]
        public IComponentRepository<UnitTypeData, EntityType> UnitTypeDatas { get; set; }

        [Inject]
        public EntityUpgradeSetModel EntityUpgradeSetModel { get; set; }



        [Inject]
        public ResearchType ResearchType { get; set; }

        [Inject]
        public HttpService HttpService { get; set; }

        [Inject]
        public Telemetry Telemetry { get; set; }

        [Inject]
        public int TargetID { get; set; }

        #endregion

        public StartUpgradingResearchTypeCommand()
        {
        }

        public override void Execute()
        {
            //Selected entity
            var isAnySelected = this.EntityService.IsAnySelected();

            if (isAnySelected)
            {
                var selectedEntity  = this.EntityService.GetSelectedEntityID();
                var laboratory = this.ResearchService.GetLaboratoryModelByID(selectedEntity);

                // Both checks must pass: a laboratory that is Idle but still holds a research, for
                // example one finished but not yet cleared, cannot start another.
                if (laboratory.StateType == LaboratoryStateType.Idle)
                {
                    var entityMutableModel = this.EntityService.GetSelectedInstance();

                    if (laboratory.Research == ResearchType.None)
                    {
                        float researchTimeInMinutes = 0f;
                        switch (this.ResearchType)
                        {
                            // Army research time is the unit type's upgrade time at its current
                            // level, with the laboratory reduction applied. For example, an
                            // upgrade time of 60 that GetReducedArmyResearchTime returns as 48
                            // gives a 48-minute research.
                            case ResearchType.ArmyTroop:
                                var unitTypeData = this.UnitTypeDatas.GetByID(this.TargetID);
                                var armyEntityLevel = unitTypeData.Level;
                                var armyEntityUpgradeDescription = this.EntityUpgradeSetModel.GetEntityUpgradeDescription(unitTypeData.EntityType);
                                var upgradeTimeBeforeReduction = armyEntityUpgradeDescription.GetUpgradeTime(armyEntityLevel);
                                researchTimeInMinutes = this.ResearchService.GetReducedArmyResearchTime(upgradeTimeBeforeReduction);
                                break;

                            // Other research types take their time from the cost table at the
                            // research's current level.
                            default:
                                var researchDescription = this.ResearchService.GetCostDescriptions(this.ResearchType);
                                var level = this.ResearchService.GetResearchLevel(this.ResearchType);
                                researchTimeInMinutes = researchDescription.GetTime(level);
                                break;
                        }

                        // The research is stored before the save signal is dispatched, so the
                        // saved row includes the new research, target and end time.
                        laboratory.AddResearch(this.ResearchType, this.TargetID, researchTimeInMinutes);
                        // The transition is addressed by the selected instance's ID, which comes
                        // from the same selection as the laboratory lookup above.
                        this.ExecuteLaboratoryStateTransitionSignal.Dispatch(entityMutableModel.ID, LaboratoryCommandType.ToResearching);
                        this.ResearchTypeUpgradeStartedSignal.Dispatch(this.ResearchType, this.TargetID);
                        SaveLaboratorySetModelSignal.Dispatch();
                        HttpService.Request("update_research");
                        Telemetry.StartResearch(ResearchType, TargetID);
                    }
                }
            }
        }
    }
}
