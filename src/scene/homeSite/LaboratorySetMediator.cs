/*
 * Keeps army laboratory animations in line with research contracts. On the start signal, and
 * whenever a research contract is launched or collected, every view is reassessed. Laboratories
 * whose building has a running research contract loop the work animation. Every other
 * ArmyLaboratory view loops idle. Pooled collections hold the contracts and the IDs set to work
 * during the pass and are returned at the end.
 */
using System.Collections.Generic;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.buildings;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.wall;
using jalnemex.strategy.services;
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.contracts.model;

namespace jalnemex.strategy.scene.homesite
{
    public class LaboratorySetMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject]
        public BuildingViewLayer BuildingViewLayer { get; set; }
        
        [Inject]
        public LaboratorySetModel LaboratorySetModel { get; set; }
        
        [Inject]
        public EntityViewRemovedSignal EntityViewRemovedSignal { get; set; }
        
        [Inject]
        public StartBuildingViewsSignal StartBuildingViewsSignal { get; set; }
        
        [Inject]
        public EntityViewAddedSignal EntityViewAddedSignal { get; set; }
        
        [Inject]
        public ContractCollectedSignal ContractCollectedSignal { get; set; }

        [Inject]
        public ContractLaunchedSignal ContractLaunchedSignal { get; set; }
        
        [Inject]
        public IUnindexedComponentRepository<GameEntityView, GameEntity> GameEntityViews { get; set; }
        
        [Inject]
        public ContractService ContractService { get; set; }
        
        public override void OnRegister()
        {
            StartBuildingViewsSignal.AddListener(UpdateViews);
            // Launch and collect share one handler, since both can change which laboratories are
            // working.
            ContractLaunchedSignal.AddListener(OnContractCollected);
            ContractCollectedSignal.AddListener(OnContractCollected); 
        }

        private void OnContractCollected(Contract contract1)
        {
            // Contracts of other types leave the laboratories unchanged.
            if (contract1.Type != ContractType.Research)
                return;
            UpdateViews();
        }

        public override void OnRemove()
        {
            StartBuildingViewsSignal.RemoveListener(UpdateViews);   
            ContractLaunchedSignal.RemoveListener(OnContractCollected);
            ContractCollectedSignal.RemoveListener(OnContractCollected);
        }

        private void UpdateViews()
        {
            // Pooled list, returned at the end of this method.
            List<Contract> researchContracts = ListPool<Contract>.Allocate();
            ContractService.GetResearchContracts(researchContracts);
            PooledHashSet<int> idsToSkipAnim = PooledHashSet<int>.GetInstance();
            for (int i = 0; i < researchContracts.Count; i++)
            {
                var c = researchContracts[i];
                // Only running contracts set a laboratory to work, so finished or pending research
                // falls back to idle.
                if (c.State != ContractState.Running) continue;
                int id = c.EntityId;
                // The entity ID is looked up as a building key, so a missing view is skipped
                // without error.
                var laboratory = GameEntityViews.FindByKey(GameEntity.Building(id));
                if (laboratory != null)
                {
                    // Recorded so the idle pass below does not overwrite the work animation.
                    idsToSkipAnim.Add(id);
                    laboratory.SetAnimationRequest(global::core.spriteanimations.AnimationRequest.Loop(global::core.spriteanimations.AnimationType.BuildingWork));
                }
            }
            for (int i = 0; i < GameEntityViews.Count(); i++)
            {
                var gameEntityView = GameEntityViews[i];
                // Only ArmyLaboratory views change, and the type check keeps other buildings'
                // animations as they are.
                if (!idsToSkipAnim.Contains(gameEntityView.GameEntity.ID) && 
                    gameEntityView.EntityType == EntityType.ArmyLaboratory)
                {
                    gameEntityView.SetAnimationRequest(global::core.spriteanimations.AnimationRequest.Loop(global::core.spriteanimations.AnimationType.Idle));
                }
            }
            // Both pooled collections go back to their pools after use.
            idsToSkipAnim.Free();
            ListPool<Contract>.Free(ref researchContracts);
        }   
    }
}
