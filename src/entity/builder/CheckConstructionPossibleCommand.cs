/*
 * Decides whether the selected entity may start builder work and calls Fail() when it cannot,
 * including when nothing is selected.
 */
namespace jalnemex.strategy.entity.builder {

	using System;
	using contracts;
	using contracts.model;
	using jalnemex.strategy.scene.userInterface;
	using services;
	using strange.extensions.command.impl;
	using vip;

	public class CheckConstructionPossibleCommand : Command {
		[Inject]
		public UIControllerNew UIController { get; set; }

		[Inject]
		public BuilderService BuilderService { get; set; }

		[Inject]
		public ContractService ContractService { get; set; }

		[Inject]
		public EntityService EntityService { get; set; }

		[Inject]
		public VipService VipService { get; set; }

		[Inject]
		public SpeedupSmallestContractSignal SpeedupSmallestContractSignal { get; set; }

		public override void Execute() {
		    EntityMutableModel selectedEntity = this.EntityService.GetSelectedInstance();
			if (selectedEntity == null) {
				Fail();
				return;
			}
		    
		    EntityType entityType = selectedEntity.Type;
			// A BuildersDock selection skips every check below and passes.
			if (entityType != EntityType.BuildersDock) {
				//Check if there are enough Builders.
				if (this.BuilderService.GetFreeBuilderCount() <= 0) {
					// With no free builder, the contract closest to finishing decides the outcome,
					// measured against local DateTime.Now. If it falls within the free-finish
					// window it is sped up (for example, 120 s left against a 300 s window);
					// otherwise the busy screen is shown and the command fails.
					Contract contract = this.ContractService.GetBuilderContractsWithLowestTimeLeft();
					if (contract != null) {
						float secondsLeft = (float)(contract.EndTime - DateTime.Now).TotalSeconds;
						if (secondsLeft <= this.VipService.GetFreeFinishSeconds()) {
							this.SpeedupSmallestContractSignal.Dispatch();
						} else {
							this.UIController.Show(UserInterfaceStateType.BuildersBusy);
							Fail();
						}
					}
				}
				// This check runs even when builders are free, so the contract service has the
				// final say on whether this entity's build contract can be created.
				if (!this.ContractService.CanCreateBuildContract(selectedEntity)) {
					Fail();
					return;
				}
			}
		}
	}
}
