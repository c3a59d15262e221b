/*
 * Takes the first builder contract of the entity whose ID is injected and dispatches it on
 * ContractSpeedupSignal, leaving the finishing to that signal's listeners.
 */
namespace jalnemex.strategy.entity.builder {

	using contracts.controllers;
	using services;
	using strange.extensions.command.impl;

	public class FinishEntityAssignedBuildersDockWorkCommand : Command {
		[Inject]
		public int EntityID { get; set; }

		[Inject]
		public ContractService ContractService { get; set; }

		[Inject]
		public ContractSpeedupSignal ContractSpeedupSignal { get; set; }

		public override void Execute() {
			var contract = this.ContractService.GetFirstBuilderContractForEntity(this.EntityID);
			this.ContractSpeedupSignal.Dispatch(contract);
		}
	}
}
