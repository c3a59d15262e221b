/*
 * Keeps building views in step with selection, dragging, animation and contract signals.
 * OnRegister creates the selection tweener and subscribes every handler, and OnRemove unsubscribes
 * them. Selecting builds a highlight from the building's sprite parts, which Update advances each
 * frame. Deselecting snaps views back to their map coordinates and empties the tweener. Reposition
 * signals mark views as moved, and BuildingMediator.UpdatePosition reads that flag to place them.
 * Contract launch, collection and cancellation switch the building's animator pattern or looping
 * animation, then dispatch GameEntityViewUpdated.
 */
using System.Collections.Generic;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.ai;
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.wall;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.buildings {
    public class BuildingHomesiteMediator : Mediator {
        
        /// <summary>
        /// Holds the current selection highlight. Each selection replaces it through Initialize,
        /// Update steps it every frame, and any deselection resets and clears it.
        /// </summary>
        protected SelectionTweener SelectionTweener;
        
        [Inject]
        public BuildingViewLayer BuildingViewLayer { get; set; }
        
        [Inject]
        public IUnindexedComponentRepository<GameEntityView, GameEntity> BuildingViews { get; set; }

        [Inject]
        public EntityViewRepositionedSignal EntityViewRepositionedSignal { get; set; }
        
        [Inject]
        public EntitySelectedSignal EntitySelectedSignal { get; set; }

        [Inject]
        public EntityViewsRepositionedSignal EntityViewsRepositionedSignal { get; set; }
        
        [Inject]
        public ContractLaunchedSignal ContractLaunchedSignal { get; set; }
        [Inject]
        public ContractCanceledSignal ContractCanceledSignal { get; set; }
        
        [Inject]
        public ContractCollectedSignal ContractCollectedSignal { get; set; }
        
        [Inject]
        public SetEntityAnimationSignal SetEntityAnimationSignal { get; set; }
        
        [Inject]
        public ContractService ContractService { get; set; }

        [Inject]
        public IResourceProvider ResourceProvider { get; set; }
        
        [Inject]
        public EntityDeselectedSignal EntityDeselectedSignal { get; set; }
        
        [Inject]
        public EntitiesSelectedSignal EntitiesSelectedSignal { get; set; }
        
        [Inject]
        public EntitiesDeselectedSignal EntitiesDeselectedSignal { get; set; }
        
        [Inject]
        public MapService MapService { get; set; }
        
        [Inject]
        public GameEntityService GameEntityService { get; set; }
        
        [Inject]
        public GameEntityViewUpdated GameEntityViewUpdated { get; set; }
        
        public override void OnRegister() {
            // Created before the listeners are added, so no handler can run while it is still
            // null.
            SelectionTweener = new SelectionTweener();
            
            EntityViewRepositionedSignal.AddListener(HandleEntityViewRepositionedSignal);
            EntityViewsRepositionedSignal.AddListener(HandleEntityViewsRepositionedSignal);
            EntitySelectedSignal.AddListener(HandleEntitySelectedSignal);
            SetEntityAnimationSignal.AddListener(OnAnimationPlayed);
            ContractLaunchedSignal.AddListener(OnContractLaunched);
            ContractCanceledSignal.AddListener(OnContractCancelled);
            ContractCollectedSignal.AddListener(OnContractCollected);
            EntityDeselectedSignal.AddListener(OnEntityDeselected);
            EntitiesSelectedSignal.AddListener(OnEntitiesSelected);
            EntitiesDeselectedSignal.AddListener(OnEntitiesDeselected);
        }
        
        /// <summary>
        /// Mirrors OnRegister one for one, so a signal added there needs its RemoveListener here as
        /// well.
        /// </summary>
        public override void OnRemove() {
            EntityViewRepositionedSignal.RemoveListener(HandleEntityViewRepositionedSignal);
            EntityViewsRepositionedSignal.RemoveListener(HandleEntityViewsRepositionedSignal);
            EntitySelectedSignal.RemoveListener(HandleEntitySelectedSignal);
            SetEntityAnimationSignal.RemoveListener(OnAnimationPlayed);
            ContractLaunchedSignal.RemoveListener(OnContractLaunched);
            ContractCanceledSignal.RemoveListener(OnContractCancelled);
            ContractCollectedSignal.RemoveListener(OnContractCollected);
            EntityDeselectedSignal.RemoveListener(OnEntityDeselected);
            EntitiesSelectedSignal.RemoveListener(OnEntitiesSelected);
            EntitiesDeselectedSignal.RemoveListener(OnEntitiesDeselected);
        }
        
        
        /// <summary>
        /// Puts the view back on its entity's map coordinate and clears IsRepositioned.
        /// WasRepositioned is still true at that point, so BuildingMediator.UpdatePosition
        /// recomputes the view once more and drops the movement sorting offset. The tweener is
        /// reset even when no view matches the id.
        /// </summary>
        private void OnEntityDeselected(int id) {
            var building = BuildingViews.FindByKey(GameEntity.Building(id));
            if(building != null) {
                var position = GameEntityService.GetCoordinatePosition(building.GameEntity);
                building.Position = Coordinate.ToVector2(position);
                building.IsRepositioned = false;
            }

            SelectionTweener.Reset();
            SelectionTweener.Clear();
        }
        
        /// <summary>
        /// Restores each listed building the same way as a single deselection. The tweener is reset
        /// once, after the loop.
        /// </summary>
        private void OnEntitiesDeselected(List<int> ids) {
            for(int i = 0; i < ids.Count; ++i) {
                var id = ids[i];
                var building = BuildingViews.FindByKey(GameEntity.Building(id));
                if(building != null) {
                    var position = GameEntityService.GetCoordinatePosition(building.GameEntity);
                    building.Position = Coordinate.ToVector2(position);
                    building.IsRepositioned = false;
                }
            }
            
            SelectionTweener.Reset();
            SelectionTweener.Clear();
        }
        
        /// <summary>
        /// Non-building entities and entities without a view are ignored. A true State plays the
        /// named animation once, and a false State returns the view to the looping Idle animation.
        /// </summary>
        private void OnAnimationPlayed(EntityAnimationInfo entityAnimationInfo) {
            var gameEntity = entityAnimationInfo.GameEntity;
            if(!gameEntity.IsBuilding()) {
                return;
            }
            
            var buildingView = BuildingViews.FindByKey(gameEntity);
            
            if(buildingView == null) {
                return;
            }

            if(entityAnimationInfo.State) {
                buildingView.SetAnimationRequest(global::core.spriteanimations.AnimationRequest.Once(entityAnimationInfo.AnimationName));
            }
            else {
                buildingView.SetAnimationRequest(global::core.spriteanimations.AnimationRequest.Loop(global::core.spriteanimations.AnimationType.Idle));
            }
        }

        /// <summary>
        /// The positions list is read in parallel with ids, so it needs at least ids.Count entries.
        /// The flag is passed to each call unchanged.
        /// </summary>
        private void HandleEntityViewsRepositionedSignal(List<int> ids, List<Vector2> positions, bool arg3) {
            for(int i = 0; i < ids.Count; ++i) {
                var id = ids[i];
                var position = positions[i];
                HandleEntityViewRepositionedSignal(id, position, arg3);
            }
        }

        /// <summary>
        /// A view must exist for the id, because the lookup result is used without a null check.
        /// While IsRepositioned is true, BuildingMediator.UpdatePosition moves the root to this
        /// position every frame and lifts its sorting order by the movement offset.
        /// </summary>
        private void HandleEntityViewRepositionedSignal(int id, Vector2 position, bool arg3) {
            var building = BuildingViews.FindByKey(GameEntity.Building(id));
            building.Position = position;
            building.IsRepositioned = true;
        }
        
        /// <summary>
        /// Builds the highlight from one building's sprite parts. Carpet and shadow parts are left
        /// out, and the transforms and renderers of the other parts go to the tweener.
        /// </summary>
        private void HandleEntitySelectedSignal(int id) {
            var building = BuildingViews.FindByKey(GameEntity.Building(id));

            var parts = ListPool<AnimatorPart>.Allocate();
            var transforms = new List<Transform>();
            var renderers = new List<SpriteRenderer>();
            
            if(building == null) {
                return;
            }

            building.GetSpriteAnimators(parts);

            for(var j = 0; j < parts.Count; ++j) {
                var part = parts[j];
                if(part.Type == AnimatorPartType.Carpet ||
                   part.Type == AnimatorPartType.Shadow) {
                    continue;
                }
                
                transforms.Add(part.Transform);
                renderers.Add(part.Renderer);
            }
            
            SelectionTweener.Initialize(transforms, renderers);
            // The pooled list goes back to the pool once the tweener has its own transform and
            // renderer lists.
            ListPool<AnimatorPart>.Free(ref parts);
        }

        /// <summary>
        /// Parts from every selected building are collected into one list. Transforms are not
        /// collected here, so the tweener gets an empty transform list and only renderers. An id
        /// without a view is skipped.
        /// </summary>
        private void OnEntitiesSelected(List<int> ids) {
            var parts = ListPool<AnimatorPart>.Allocate();
            var transforms = new List<Transform>();
            var renderers = new List<SpriteRenderer>();

            for(int i = 0; i < ids.Count; ++i) {
                var id = ids[i];
                var unit = BuildingViews.FindByKey(GameEntity.Building(id));
                if(unit == null) {
                    continue;
                }
                unit.GetSpriteAnimators(parts);
            }
            
            for(var j = 0; j < parts.Count; ++j) {
                var part = parts[j];
                if(part.Type == AnimatorPartType.Carpet ||
                   part.Type == AnimatorPartType.Shadow) {
                    continue;
                }
                
                renderers.Add(part.Renderer);
            }

            SelectionTweener.Initialize(transforms, renderers);
            ListPool<AnimatorPart>.Free(ref parts);
        }
        
        
        /// <summary>
        /// Called by Unity every frame while the mediator is enabled, and advances the selection
        /// tween.
        /// </summary>
        private void Update() {
            SelectionTweener.Update();
        }

        /// <summary>
        /// Building, upgrade and downgrade contracts return the view to the Idle pattern. A
        /// training contract switches to the idle loop only when ContractService reports no
        /// unfinished contracts left for the building, so queued training keeps the work animation
        /// running. Other contract types change nothing but still trigger the dispatch. When no
        /// view exists, the method returns before dispatching.
        /// </summary>
        private void OnContractCollected(Contract contract) {
            var buildingId = contract.EntityId;
            var buildingEntity = GameEntity.Building(buildingId);
            var buildingView = BuildingViews.FindByKey(buildingEntity);
            if(buildingView == null) {
                return;
            }
            switch(contract.Type) {
                    case ContractType.Building: {
                        buildingView.SetPattern(AnimatorPartSettings.Idle);
                        break;
                    }
                    case ContractType.Upgrade: {
                        buildingView.SetPattern(AnimatorPartSettings.Idle);
                        break;
                    }
                    case ContractType.Downgrade: {
                        buildingView.SetPattern(AnimatorPartSettings.Idle);
                        break;
                    }
                    case ContractType.TroopTraining: {
                        var anyNonFinishedContracts = ContractService.AnyNonFinishedContracts(buildingId);
                        if(!anyNonFinishedContracts) {
                            buildingView.SetAnimationRequest(global::core.spriteanimations.AnimationRequest.Loop(global::core.spriteanimations.AnimationType.Idle));    
                        }
                        break;
                    }
                }
            GameEntityViewUpdated.Dispatch(buildingEntity);
        }
        
        /// <summary>
        /// Treats each contract type exactly as collection does, including the check for remaining
        /// training contracts.
        /// </summary>
        private void OnContractCancelled(Contract contract) {
            var buildingId = contract.EntityId;
            var buildingEntity = GameEntity.Building(buildingId);
            var buildingView = BuildingViews.FindByKey(buildingEntity);
            if(buildingView == null) {
                return;
            }
            
            switch(contract.Type) {
                case ContractType.Building: {
                    buildingView.SetPattern(AnimatorPartSettings.Idle);
                    break;
                }
                case ContractType.Upgrade: {
                    buildingView.SetPattern(AnimatorPartSettings.Idle);
                    break;
                }
                case ContractType.Downgrade: {
                    buildingView.SetPattern(AnimatorPartSettings.Idle);
                    break;
                }
                case ContractType.TroopTraining: {
                    var anyNonFinishedContracts = ContractService.AnyNonFinishedContracts(buildingId);
                    if(!anyNonFinishedContracts) {
                        buildingView.SetAnimationRequest(global::core.spriteanimations.AnimationRequest.Loop(global::core.spriteanimations.AnimationType.Idle));    
                    }
                    break;
                }
            }
            GameEntityViewUpdated.Dispatch(buildingEntity);
        }

        /// <summary>
        /// A building contract shows the Construction pattern, an upgrade shows Upgrade, and
        /// training loops BuildingWork. A downgrade has no case here, so its pattern stays the same
        /// until collection or cancellation sets Idle. A pattern change makes
        /// BuildingMediator.UpdatePosition recompute the view's position and sorting order on the
        /// next frame.
        /// </summary>
        private void OnContractLaunched(Contract contract) {
            var buildingId = contract.EntityId;
            var buildingEntity = GameEntity.Building(buildingId);
            var buildingView = BuildingViews.FindByKey(buildingEntity);
            if(buildingView == null) {
                return;
            }
            switch(contract.Type) {
                case ContractType.Building: {
                    buildingView.SetPattern(AnimatorPartSettings.Construction);
                    break;
                }
                case ContractType.Upgrade: {
                    buildingView.SetPattern(AnimatorPartSettings.Upgrade);
                    break;
                }
                case ContractType.TroopTraining: {
                    buildingView.SetAnimationRequest(global::core.spriteanimations.AnimationRequest.Loop(global::core.spriteanimations.AnimationType.BuildingWork));    
                    break;
                }
            }
            GameEntityViewUpdated.Dispatch(buildingEntity);
        }
    }
}
