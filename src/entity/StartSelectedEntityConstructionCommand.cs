/*
 * Confirms the purchase of the entity being placed and starts building it. When the contract
 * service allows a build contract for the selected entity, a non-instant type gets a build
 * contract launched with a free builder attached and moves to the building state. Every allowed
 * type then leaves purchase mode, re-enables selection, flushes and saves buffered data and raises
 * the confirmation signals. Instant types skip the contract and are reported as constructed right
 * away, after the confirmation signals. If no contract is allowed, nothing changes.
 */
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.entity.controller;
using jalnemex.strategy.entity.builder;
using jalnemex.strategy.entity.construction;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.sound;
using jalnemex.strategy.telemetry;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity
{
    public class StartSelectedEntityConstructionCommand : Command
    {
        [Inject]
        public PurchaseModel PurchaseModel { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public BuilderSetModel BuilderSetModel { get; set; }

        [Inject]
        public ApplySelectedEntityViewRepositionSignal ApplyEntityViewRepositionSignal { get; set; }

        [Inject]
        public RefreshEntityMenuSignal RefreshEntityMenuSignal { get; set; }

        [Inject]
        public EntityPurchaseConfirmedSignal EntityPurchaseConfirmedSignal { get; set; }

        [Inject]
        public ExecuteEntityStateTransitionSignal ExecuteEntityStateTransitionSignal { get; set; }

        [Inject]
        public ContractService ContractService { get; set; }

        [Inject]
        public ContractLaunchSignal ContractLaunchSignal { get; set; }

        [Inject]
        public BuilderService BuilderService { get; set; }

        [Inject]
        public SaveEntityTypeModelSignal SaveEntityTypeModelSignal { get; set; }

        [Inject]
        public FlushEntityTypeModelBufferSignal FlushEntityTypeModelBufferSignal { get; set; }

        [Inject]
        public PlayBuildingSoundSignal PlayBuildingSoundSignal { get; set; }

        [Inject]
        public EntityConstructedSignal EntityConstructedSignal { get; set; }

        [Inject]
        public Telemetry Telemetry { get; set; }

        public override void Execute()
        {
            EntityMutableModel selectedInstance = this.EntityService.GetSelectedInstance();

            // Despite the variable name, this only checks whether a contract may be created; the
            // contract itself is made further down.
            bool buildContractCreated = ContractService.CanCreateBuildContract(selectedInstance);
            if (buildContractCreated)
            {
                int newEntityID = selectedInstance.ID;
                // Types in the instant list are finished without a builder or a contract.
                if (!BuilderSetModel.InstantBuildings.Contains(selectedInstance.Type))
                {
                    Contract contract = ContractService.CreateBuildContract(newEntityID);
                    ContractService.CreateContract(contract);

                    // The builder that takes the contract is whichever free builder the builder
                    // service returns.
                    global::jalnemex.strategy.army.UnitRuntimeData unit = BuilderService.GetFreeBuilder();
                    BuilderService.AttachContractToBuilder(unit, contract);

                    ContractLaunchSignal.Dispatch(contract);
                    PlayBuildingSoundSignal.Dispatch(selectedInstance.Type, BuildingSoundType.OnConstruction);
                    ExecuteEntityStateTransitionSignal.Dispatch(newEntityID, EntityCommandType.ToBuilding);
                }

                // Purchasing is turned off for every type; walls also set BuildingWalls.
                this.PurchaseModel.Purchasing = false;
                if (selectedInstance.Type == EntityType.Wall)
                {
                    this.PurchaseModel.BuildingWalls = true;
                }
                // IsBeingBuilt was set when the entity was added for placement, and clearing it
                // here ends placement.
                selectedInstance.IsBeingBuilt = false;
                this.EntitySetModel.EntitySelectionEnabled = true;
                this.EntitySetModel.EntityDeselectionEnabled = true;
                // Buffered entity changes are flushed before the type model buffer is flushed and
                // saved, and before views are repositioned and menus refreshed.
                this.EntitySetModel.FlushBuffer();
                FlushEntityTypeModelBufferSignal.Dispatch(selectedInstance.Type);
                this.SaveEntityTypeModelSignal.Dispatch(selectedInstance.Type);
                ApplyEntityViewRepositionSignal.Dispatch();
                RefreshEntityMenuSignal.Dispatch(newEntityID);
                EntityPurchaseConfirmedSignal.Dispatch(newEntityID);

                Telemetry.EventBuyBuilding(newEntityID);

                // This is dispatched after the confirmation signal, so for instant types the
                // purchase is confirmed before construction is reported.
                if (BuilderSetModel.InstantBuildings.Contains(selectedInstance.Type))
                {
                    EntityConstructedSignal.Dispatch(newEntityID);
                }
            }
        }
    }
}
