/*
 * Begins removing the selected obstacle when the contract service allows it. It creates a removal
 * contract, registers it, attaches it to a free builder and launches it. If creation is not
 * allowed, nothing happens.
 */
using jalnemex.core.repositories;
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.services;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.obstacle
{
    public class StartSelectedObstacleRemovalCommand : Command
    {
        #region Injected

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public ContractService ContractService { get; set; }

        [Inject]
        public BuilderService BuilderService { get; set; }

        [Inject]
        public ICrudRepository<Contract> Contracts { get; set; }

        [Inject]
        public ContractLaunchSignal ContractLaunchSignal { get; set; }

        #endregion

        public override void Execute()
        {
            var entityID = EntityService.GetSelectedEntityID();
            var status = ContractService.CanCreateObstacleRemovalContract(entityID);
            if (status)
            {
                var contract = ContractService.CreateObstacleRemovalContract(entityID);
                ContractService.CreateContract(contract);

                // The builder is taken after the contract is registered, and the launch signal
                // fires only once the builder holds the contract.
                var builder = BuilderService.GetFreeBuilder();
                BuilderService.AttachContractToBuilder(builder, contract);
                ContractLaunchSignal.Dispatch(contract);
            }
        }
    }
}
