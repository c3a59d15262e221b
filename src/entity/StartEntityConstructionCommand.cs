/*
 * Finishes the purchase of a placed entity whose ID is the injected EntityId. It looks up the
 * entity's model and checks that a build contract may be created; a BuildersDock goes on even when
 * one may not. It then either starts timed construction through a contract and a free builder, or
 * skips that path for types listed as instant in the builder settings. Either way it clears the
 * purchase flags, re-enables selection, flushes and saves the entity buffers, and dispatches the
 * reposition, menu refresh and purchase-confirmed signals. Instant types also get
 * EntityConstructedSignal at the very end.
 */
#region

using System.Linq;
using jalnemex.core.persistance;
using jalnemex.strategy.ai;
using strange.extensions.command.impl;
using jalnemex.strategy.army;
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.core.commerce;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity.builder;
using jalnemex.strategy.entity.controller;
using jalnemex.strategy.entity.construction;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.sound;
using jalnemex.strategy.telemetry;

#endregion

namespace jalnemex.strategy.entity
{
    public class StartEntityConstructionCommand : Command
    {
        /// <summary>
        /// The int supplied when the command is executed; it is used to look up the entity model.
        /// </summary>
        [Inject] 
        public int EntityId { get; set; }

        #region QUICK ACCESS INHERITED METHODS

        [Inject] public GameConfigs GameConfigs { get; set; }

        [Inject]
        public PurchaseModel PurchaseModel { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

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

        #endregion

        public override void Execute()
        {
            var model = EntitySetModel.GetEntityModelByID(EntityId);
            // An unknown ID ends the command before anything changes, so the purchase flags stay
            // as they were.
            if (model == null)
            {
                return;
            }

            var canCreateContract = ContractService.CanCreateBuildContract(model);
            // When no build contract can be created, only a BuildersDock continues; every other
            // type returns here before any flag is reset. Example: a Wall with
            // CanCreateBuildContract false stops here, while a BuildersDock goes on.
            if (!canCreateContract)
            {
                if (model.Type != EntityType.BuildersDock)
                {
                    return;
                }
            }

            var entityID = model.ID;
            var builderSetting = GameConfigs.GetValue<BuilderSettingConfig>();
            // Instant types skip the contract and builder steps below and are reported as
            // constructed at the end of Execute.
            var isInstant = builderSetting.InstantBuildings.Contains(model.Type);

            if (!isInstant)
            {
                // The contract is created, registered, bound to a free builder and launched, in
                // that order; only then is the entity moved to its building state.
                var contract = ContractService.CreateBuildContract(entityID);
                ContractService.CreateContract(contract);
                var builder = BuilderService.GetFreeBuilder();
                BuilderService.AttachContractToBuilder(builder,contract);
                ContractLaunchSignal.Dispatch(contract);
                PlayBuildingSoundSignal.Dispatch(model.Type, BuildingSoundType.OnConstruction);
                ExecuteEntityStateTransitionSignal.Dispatch(entityID, EntityCommandType.ToBuilding);
            }

            // SetState purchase state to false
            PurchaseModel.Purchasing = false;
            // Only Wall purchases set BuildingWalls; for any other type the flag is left as it
            // was.
            if (model.Type == EntityType.Wall)
            {
                PurchaseModel.BuildingWalls = true;
            }

            model.IsBeingBuilt = false;
            EntitySetModel.EntitySelectionEnabled = true;
            EntitySetModel.EntityDeselectionEnabled = true;
            // The entity set buffer and the per-type buffer are flushed before the type model is
            // saved.
            EntitySetModel.FlushBuffer();
            FlushEntityTypeModelBufferSignal.Dispatch(model.Type);
            SaveEntityTypeModelSignal.Dispatch(model.Type);
            ApplyEntityViewRepositionSignal.Dispatch();
            RefreshEntityMenuSignal.Dispatch(entityID);
            EntityPurchaseConfirmedSignal.Dispatch(entityID);

            Telemetry.EventBuyBuilding(model.Type);

            // Dispatched last, after purchase confirmation and telemetry, so listeners see the
            // entity with its purchase state already cleared.
            if (isInstant)
            {
                EntityConstructedSignal.Dispatch(entityID);
            }
        }
    }
}
