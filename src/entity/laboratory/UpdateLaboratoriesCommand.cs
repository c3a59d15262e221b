/*
 * Checks every laboratory for a finished research. For each laboratory that is Researching with an
 * end time strictly earlier than now, it dispatches the matching upgrade. ArmyTroop research sends
 * the target ID to UpgradeArmyEntityTypeSignal, and any other research sends the research type to
 * UpgradeResearchTypeSignal. This command does not change the laboratory's own state or research.
 */
using System.Collections.Generic;
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.laboratory
{
    public class UpdateLaboratoriesCommand : Command
    {
        #region Injections

        [Inject]
        public LaboratorySetModel LaboratorySetModel { get; set; }

        [Inject]
        public UpgradeResearchTypeSignal UpgradeResearchTypeSignal { get; set; }

        [Inject]
        public UpgradeArmyEntityTypeSignal UpgradeArmyEntityTypeSignal { get; set; }

        [Inject]
        public IComponentRepository<UnitTypeData, EntityType> UnitTypeDatas { get; set; }

        #endregion
 
        public override void Execute()
        {
            foreach(KeyValuePair<int,LaboratoryMutableModel> pair in this.LaboratorySetModel.LaboratoryInstances)
            {
                var mutableModel = pair.Value;

                //Update
                if(mutableModel.StateType == LaboratoryStateType.Researching)
                {
                    int targetID = mutableModel.TargetID;
                    ResearchType researchType = mutableModel.Research;

                    // The comparison is strictly less than, so an end time of 10:00:00 is still
                    // pending at exactly 10:00:00 and completes on the first run after it.
                    if(mutableModel.ResearchEndTime < System.DateTime.Now)
                    {
                        switch(researchType)
                        {
                            case ResearchType.ArmyTroop:
                                this.UpgradeArmyEntityTypeSignal.Dispatch(mutableModel.TargetID, false);
                                break;

                            default:
                                this.UpgradeResearchTypeSignal.Dispatch(mutableModel.Research, false);
                                break;
                        }
                    }
                }
            }
        }
    }
}
