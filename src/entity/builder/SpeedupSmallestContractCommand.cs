/*
 * Finds the builder contract with the least time left and forwards its entity ID on
 * SpeedupEntityContractSignal; when there is no contract, it does nothing.
 */
namespace jalnemex.strategy.entity.builder {

	using services;
	using strange.extensions.command.impl;

	public class SpeedupSmallestContractCommand : Command {
		[Inject]
		public SpeedupEntityContractSignal SpeedupEntityContractSignal { get; set; }

		[Inject]
		public BuilderService BuilderService { get; set; }

		[Inject]
		public ContractService ContractService { get; set; }

		public override void Execute() {
			var contract = this.ContractService.GetBuilderContractsWithLowestTimeLeft();
			if (contract != null) {
				this.SpeedupEntityContractSignal.Dispatch(contract.EntityId);
			}
		}
	}
}
