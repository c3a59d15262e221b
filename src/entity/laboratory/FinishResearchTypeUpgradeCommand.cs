/*
 * Dispatches the upgrade signal for a research type. ArmyTroop upgrades the army entity type named
 * by TargetID, and any other type dispatches a research type upgrade; both pass false as the
 * second argument.
 */
using jalnemex.strategy.army;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.laboratory {
	public class FinishResearchTypeUpgradeCommand : Command {
		[Inject]
		public ResearchService ResearchService { get; set; }

		[Inject]
		public UpgradeArmyEntityTypeSignal UpgradeArmyEntityTypeSignal { get; set; }

		[Inject]
		public UpgradeResearchTypeSignal UpgradeResearchTypeSignal { get; set; }

		[Inject]
		public ResearchType ResearchType { get; set; }

		[Inject]
		public int TargetID { get; set; }

		public override void Execute() {
			LaboratoryMutableModel laboratory = ResearchService.GetLaboratoryByResearch(ResearchType);
			// Nothing is dispatched when ResearchService finds no laboratory for this research
			// type.
			if (laboratory != null) {
                switch (ResearchType) {
                    case ResearchType.ArmyTroop:
                        this.UpgradeArmyEntityTypeSignal.Dispatch(this.TargetID, false);
                        break;
                    default:
                        this.UpgradeResearchTypeSignal.Dispatch(this.ResearchType, false);
                        break;
                }
			}
		}
	}
}
