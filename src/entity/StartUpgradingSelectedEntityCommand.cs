/*
 * Starts upgrading the selected entity once the contract service allows an upgrade contract. The
 * contract is always created and registered, and the builder settings then choose between two
 * paths. For types not in InstantUpgrades, the contract goes to a free builder and is launched.
 * The start is then announced, a sound plays, the entity moves to the Upgrading state and
 * telemetry is logged. For types listed there, the contract is collected at once and the entity
 * set saved.
 */
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.entity.builder;
using jalnemex.strategy.entity.controller;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.power;
using jalnemex.strategy.services;
using jalnemex.strategy.sound;
using jalnemex.strategy.telemetry;
using jalnemex.strategy.vip;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.entity
{
    public class StartUpgradingSelectedEntityCommand : Command
    {
        [Inject]
        public EntityService                              EntityService                { get; set; }
        
        [Inject]
        public Telemetry                                  Telemetry                     { get; set; }
        
        [Inject]
        public ExecuteEntityStateTransitionSignal         ExecuteEntityStateTransitionSignal         { get; set; }
        
        [Inject]
        public EntityBeganUpgradingSignal                 EntityBeganUpgradingSignal   { get; set; }
        
        [Inject]
        public SaveEntitySetModelSignal                   SaveEntitySetModelSignal     { get; set; }

        [Inject]
        public ContractLaunchSignal                     ContractLaunchSignal                 { get; set; } 
        
        [Inject]
        public BuilderService             BuilderService            { get; set; } 
        
        [Inject]
        public ContractService            ContractService           { get; set; }
        
        [Inject]
        public PlaySoundTypeSignal        PlaySoundTypeSignal       { get; set; }
        [Inject]
        public ContractCollectSignal    ContractCollectSignal { get; set; }
        [Inject]
        public jalnemex.core.persistance.GameConfigs GameConfigs { get; set; }


        public override void Execute()
        {
            EntityMutableModel entity         = EntityService.GetSelectedInstance();
            var canCreateUpgradeContract = ContractService.CanCreateUpgradeContract(entity);
            // Read on every call, even when no contract can be created.
            var builderSettingConfig = GameConfigs.GetValue<jalnemex.strategy.entity.builder.BuilderSettingConfig>();

            if (canCreateUpgradeContract)
            {
                var contract = ContractService.CreateUpgradeContract(entity.ID);
                ContractService.CreateContract(contract);
                
                if (!builderSettingConfig.InstantUpgrades.Contains(entity.Type))
                {
                    // The contract is attached to the builder before launch, so launch listeners
                    // see it already assigned.
                    var buider = BuilderService.GetFreeBuilder();
                    BuilderService.AttachContractToBuilder(buider,contract);
                    ContractLaunchSignal.Dispatch(contract);

                    EntityBeganUpgradingSignal.Dispatch(entity.ID);
                    PlaySoundTypeSignal.Dispatch(UISoundType.UpgradeEntity);
                    
                    // State moves to Upgrading after the launch and start signals have gone out.
                    ExecuteEntityStateTransitionSignal.Dispatch(entity.ID, EntityCommandType.ToUpgrading);
                    Telemetry.UpgradeStarted(entity.Type, entity.Level);
                }
                else
                {
                    // Instant types skip the builder, sound, state change and telemetry;
                    // collecting the contract right away finishes the upgrade.
                    ContractCollectSignal.Dispatch(contract);
                    SaveEntitySetModelSignal.Dispatch();
                }
            }
            
        }
    }
}
