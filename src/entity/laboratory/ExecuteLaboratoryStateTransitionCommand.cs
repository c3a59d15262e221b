/*
 * Applies a command to one laboratory's state machine and announces the result. The state is read
 * through ResearchService before and after the transition, and the exited and entered signals go
 * out only when it changed.
 */
using jalnemex.core;
using jalnemex.strategy.entity.laboratory;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.laboratory {
	public class ExecuteLaboratoryStateTransitionCommand : Command {
		[Inject]
		public LaboratorySetModel LaboratorySetModel { get; set; }

		[Inject]
		public ResearchService ResearchService { get; set; }

		[Inject]
		public int EntityID { get; set; }

		[Inject]
		public LaboratoryCommandType LaboratoryCommandType { get; set; }

		[Inject]
		public LaboratoryEnteredStateSignal LaboratoryEnteredStateSignal { get; set; }

		[Inject]
		public LaboratoryExitedStateSignal LaboratoryExitedStateSignal { get; set; }

		public override void Execute() {
			var previousState = ResearchService.GetLaboratoryState(EntityID);

			LaboratorySetModel.ExecuteLaboratoryStateTransition(EntityID, LaboratoryCommandType);

			var newState = ResearchService.GetLaboratoryState(EntityID);

			// A rejected or same-state transition sends nothing; the exit signal is dispatched
			// before the enter signal.
			if (previousState != newState) {
				LaboratoryExitedStateSignal.Dispatch(EntityID, previousState);
				LaboratoryEnteredStateSignal.Dispatch(EntityID, newState);
			}
		}
	}
}
