/*
 * Upgrades the selected entity at once when the contract service allows an upgrade contract. It
 * creates and registers the contract, dispatches the collect signal straight away instead of
 * launching it, then saves the entity set and logs telemetry.
 */
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.services;
using jalnemex.strategy.telemetry;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity
{
    public class InstantlyUpgradeSelectedEntityCommand : Command
    {
        [Inject]
        public EntityService             EntityService                { get; set; }
        
        [Inject]
        public UpgradeEntitySignal       UpgradeEntitySignal          { get; set; }
        
        [Inject]
        public SaveEntitySetModelSignal  SaveEntitySetModelSignal     { get; set; }

        [Inject]
        public ContractService ContractService { get; set; }
        
        [Inject]
        public Telemetry            Telemetry          { get; set; }
        
        [Inject]
        public ContractCollectSignal    ContractCollectSignal { get; set; }

        public override void Execute()
        {
            EntityMutableModel entity = EntityService.GetSelectedInstance();
            bool canCreateUpgradeContract = ContractService.CanCreateUpgradeContract(entity);
            if (canCreateUpgradeContract)
            {
                var contract = ContractService.CreateUpgradeContract(entity.ID);
                ContractService.CreateContract(contract);
                
                // Collecting right after creation is what makes the upgrade instant; no builder or
                // launch step is involved.
                ContractCollectSignal.Dispatch(contract);
                
                SaveEntitySetModelSignal.Dispatch();
                // Reads the type and level at this point, after the collect signal has been
                // dispatched.
                Telemetry.InstantUpgrade(entity.Type, entity.Level);
            }
        }
    }
}
