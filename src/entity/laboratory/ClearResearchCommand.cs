/*
 * Resets all research: each laboratory has its research removed and a ToIdle transition
 * dispatched, then every research entry's level is set to 0.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.laboratory {
	public class ClearResearchCommand : Command {
		[Inject]
		public LaboratorySetModel LaboratorySetModel { get; set; }

        [Inject]
        public ResearchSetModel ResearchSetModel { get; set; }

        [Inject]
		public ExecuteLaboratoryStateTransitionSignal ExecuteLaboratoryStateTransitionSignal { get; set; }

		public override void Execute() {
            foreach(var kvp in LaboratorySetModel.LaboratoryInstances) {
                var laboratory = kvp.Value;
                laboratory.RemoveResearch();
                // The transition is dispatched once per laboratory, so it runs through the command
                // bound to this signal.
                ExecuteLaboratoryStateTransitionSignal.Dispatch(laboratory.ID, LaboratoryCommandType.ToIdle);
            }

            foreach(var kvp in ResearchSetModel.Research) {
                var research = kvp.Value;
			    // Entries are kept at level 0 rather than removed.
			    research.Level = 0;
            }
		}
	}
}
