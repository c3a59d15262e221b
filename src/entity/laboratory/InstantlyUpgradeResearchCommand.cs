/*
 * Starts a research and collects it right away. If the ResearchController allows this type and
 * target, a research contract is built, and the server update and start telemetry are sent. A
 * contract that is created successfully is then passed to ContractCollectSignal.
 */
using strange.extensions.command.impl;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.services;
using jalnemex.strategy.http;
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.telemetry;

namespace jalnemex.strategy.entity.laboratory
{
    public class InstantlyUpgradeResearchCommand : Command
    {
        [Inject]
        public UpgradeArmyEntityTypeSignal UpgradeArmyEntityTypeSignal { get; set; }
        [Inject]
        public UpgradeResearchTypeSignal UpgradeResearchTypeSignal { get; set; }
        [Inject]
        public ContractService ContractService { get; set; }
        [Inject]
        public HttpService HttpService { get; set; }
        [Inject]
        public ContractCollectSignal ContractCollectSignal { get; set; }
        [Inject]
        public Telemetry Telemetry { get; set; }
        [Inject]
        public ResearchController ResearchController { get; set; }
        [Inject]
        public ResearchType ResearchType { get; set; }
        [Inject]
        public int TargetID { get; set; }

		public override void Execute()
        {
            var canResearch = ResearchController.CanExecuteResearch(ResearchType, TargetID);
            if(canResearch)
            {
                var researchContract = ResearchController.CreateResearchContract(ResearchType, TargetID);

                // These run before the contract is created, so they happen even if CreateContract
                // then returns false.
                HttpService.Request("update_research");
                Telemetry.StartResearch(ResearchType, TargetID);

                var contractCreated = ContractService.CreateContract(researchContract);
                // A contract that fails to be created is never collected.
                if (contractCreated){
                    ContractCollectSignal.Dispatch(researchContract);
                }
            }
        }
    }
}
