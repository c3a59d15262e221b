/*
 * Places and removes world-space effects on home-site buildings in response to entity and VIP
 * signals. Each handler resolves the entity's model and view description, picks an AnimationType
 * from the footprint size or state, looks up the AnimationModel in GameConfigs and converts map
 * coordinates to a world position with MapService. Stopping an effect must resolve the same path
 * that started it, because View.Remove is given the entity id and that path. Listeners are
 * attached in OnRegister after the view is initialised and detached in OnRemove before it is torn
 * down.
 */
using System;
using System.Collections.Generic;
using jalnemex.core.pools;
using jalnemex.core.persistance;
using jalnemex.strategy.currency;
using jalnemex.strategy.currency.controller;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.boost;
using jalnemex.strategy.entity.construction;
using jalnemex.strategy.entity.controller;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using jalnemex.strategy.vip;
using jalnemex.strategy.vip.controller;
using UnityEngine;

namespace jalnemex.strategy.animation
{
    /// <summary>
    /// EntitySetModel, MapService, ResourceProvider and EntityCurrencyAnimationSignal are used here
    /// without being declared in this class, so they come from AnimationMediator.
    /// </summary>
    public class HomeAnimationMediator : AnimationMediator
    {
        [Inject]
        public AnimationView View { get; set; }
        
        [Inject]
        public EntityConstructedSignal EntityConstructedSignal { get;  set; }
        
        [Inject]
        public EntityEnteredStateSignal EntityEnteredStateSignal { get;  set; }

        [Inject]
        public EntityExitedStateSignal EntityExitedStateSignal { get; set; }

        [Inject]
        public BoostService BoostService { get; set; }

        [Inject]
        public EntityUpgradedSignal EntityUpgradedSignal { get; set; }

        [Inject]
        public ResearchTypeUpgradedSignal ResearchTypeUpgradedSignal { get; set; }
        
        [Inject]
        public VipService VipService { get; set; }
        
        [Inject]
        public EntityViewRepositionedSignal EntityViewRepositionedSignal { get; set; }

        [Inject]
        public VipSubscriptionStateChangedSignal VipSubscriptionStateChangedSignal { get; set; }

        [Inject]
        public HomeSiteStartedSignal HomeSiteStartedSignal { get; set; }

        [Inject]
        public VipLevelUpSignal VipLevelUpSignal { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public GameConfigs GameConfigs { get; set; }

        /// <summary>
        /// The view is initialised with the resource provider before any listener is attached, so
        /// no handler can spawn into an uninitialised view.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();

            View.Initialize(ResourceProvider);

            EntityConstructedSignal.AddListener(PlayEntityConstructedAnimation);
            // Upgrades reuse the construction-complete effect, so this one handler serves both
            // signals.
            EntityUpgradedSignal.AddListener(PlayEntityConstructedAnimation);
            EntityEnteredStateSignal.AddListener(HandleEntityEnteredStateSignal);
            EntityExitedStateSignal.AddListener(HanldeEntityExitedStateSignal);
            VipSubscriptionStateChangedSignal.AddListener(HandleVipStateChanged);
            EntityCurrencyAnimationSignal.AddListener(PlayEntityCurrencyAnimation);
            ResearchTypeUpgradedSignal.AddListener(HandleResearchTypeUpgradedSignal);
            EntityViewRepositionedSignal.AddListener(HandleEntityViewRepositionedSignal);
            // Home-site start reuses the VIP sync, so effects match the subscription state when
            // the site opens.
            HomeSiteStartedSignal.AddListener(HandleHomeSiteStartedSignal);
            VipLevelUpSignal.AddListener(HandleVipLevelUpSignal);
        }

        /// <summary>
        /// Listeners are removed first, so no signal arriving during teardown reaches the view
        /// after Deinitialize; base.OnRemove runs last, mirroring OnRegister.
        /// </summary>
        public override void OnRemove()
        {
            EntityConstructedSignal.RemoveListener(PlayEntityConstructedAnimation);
            EntityUpgradedSignal.RemoveListener(PlayEntityConstructedAnimation);
            EntityEnteredStateSignal.RemoveListener(HandleEntityEnteredStateSignal);
            EntityExitedStateSignal.RemoveListener(HanldeEntityExitedStateSignal);
            VipSubscriptionStateChangedSignal.RemoveListener(HandleVipStateChanged);
            EntityCurrencyAnimationSignal.RemoveListener(PlayEntityCurrencyAnimation);
            ResearchTypeUpgradedSignal.RemoveListener(HandleResearchTypeUpgradedSignal);
            EntityViewRepositionedSignal.RemoveListener(HandleEntityViewRepositionedSignal);
            HomeSiteStartedSignal.RemoveListener(HandleHomeSiteStartedSignal);
            VipLevelUpSignal.RemoveListener(HandleVipLevelUpSignal);

            View.Deinitialize();

            base.OnRemove();
        }

        private void HandleHomeSiteStartedSignal()
        {
            HandleVipStateChanged();
        }

        /// <summary>
        /// Applies the current subscription state to every entity whose type VIP affects: each gets
        /// the effect while the subscription is active and has it removed otherwise. The list comes
        /// from ListPool and is freed at the end, so it must not be kept.
        /// </summary>
        private void HandleVipStateChanged()
        {
            var list = ListPool<int>.Allocate();
            EntityService.GetEntityIDsOfType(VipService.GetAffectedEntityTypes(), list);

            for (int i = 0; i < list.Count; i++)
            {
                var entityId = list[i];

                if (VipService.IsVipSubscriptionActive())
                {
                    PlayVipAnimation(entityId);
                }
                else
                {
                    StopVipAnimation(entityId);
                }
            }
            
            ListPool<int>.Free(ref list);
        }

        /// <summary>
        /// Adds the effect only to entities that become affected at the new level and removes it
        /// from those no longer affected, leaving entities affected at both levels untouched;
        /// nothing happens while the subscription is inactive.
        /// </summary>
        private void HandleVipLevelUpSignal(int currenctLevel)
        {
            if (VipService.IsVipSubscriptionActive())
            {
                List<int> previousList = ListPool<int>.Allocate();
                List<int> currentList = ListPool<int>.Allocate();

                // Example: level 3 is compared against level 2; level 0 clamps to 0, so both lists
                // match and no effect changes.
                var previousLevel = Mathf.Clamp(currenctLevel - 1, 0, currenctLevel);

                EntityService.GetEntityIDsOfType(VipService.GetAffectedEntityTypes(previousLevel), previousList);
                EntityService.GetEntityIDsOfType(VipService.GetAffectedEntityTypes(currenctLevel), currentList);

                for (int i = 0; i < currentList.Count; i++)
                {
                    var entityId = currentList[i];

                    // Contains is a linear scan, so this diff costs the product of the two list
                    // sizes.
                    if (!previousList.Contains(entityId))
                    {
                        PlayVipAnimation(entityId);
                    }
                }

                for (int i = 0; i < previousList.Count; i++)
                {
                    var entityId = previousList[i];

                    if (!currentList.Contains(entityId))
                    {
                        StopVipAnimation(entityId);
                    }
                }

                ListPool<int>.Free(ref previousList);
                ListPool<int>.Free(ref currentList);
            }
        }

        /// <summary>
        /// Only 2x2 and 3x3 footprints have a VIP effect; other sizes resolve no model, so nothing
        /// is spawned. Entities with no model or no view description are skipped.
        /// </summary>
        private void PlayVipAnimation(int entityId)
        {
            var entityModel = EntitySetModel.GetEntityModelByID(entityId);

            if (entityModel != null)
            {
                AnimationModel animationModel = null;
                var position = entityModel.Coordinates;
                var description = EntityService.GetEntityViewDescriptionByType(entityModel.Type);

                if (description != null)
                {
                    switch (description.Size)
                    {
                        case 2:
                        {
                            // Config entries are looked up by AnimationType, and only the model's
                            // Path reaches the view.
                            animationModel = GameConfigs.Get<AnimationModel>(AnimationType.VipBoost2x2);
                            break;
                        }
                        case 3:
                        {
                            animationModel = GameConfigs.Get<AnimationModel>(AnimationType.VipBoost3x3);
                            break;
                        }
                    }

                    var worldPosition = MapService.GetPositionWithOffset(position, description.Size);

                    if (animationModel != null)
                    {
                        View.Spawn(entityId, animationModel.Path, worldPosition);
                    }    
                }
            }
        }
        
        /// <summary>
        /// Repeats PlayVipAnimation's size-to-type choice, so the same path is resolved and passed
        /// to View.Remove for this entity.
        /// </summary>
        private void StopVipAnimation(int entityId)
        {
            var entityModel = EntitySetModel.GetEntityModelByID(entityId);

            if (entityModel != null)
            {
                AnimationModel animationModel = null;
                var position = entityModel.Coordinates;
                var description = EntityService.GetEntityViewDescriptionByType(entityModel.Type);

                if (description != null)
                {
                    switch (description.Size)
                    {
                        case 2:
                        {
                            animationModel = GameConfigs.Get<AnimationModel>(AnimationType.VipBoost2x2);
                            break;
                        }
                        case 3:
                        {
                            animationModel = GameConfigs.Get<AnimationModel>(AnimationType.VipBoost3x3);
                            break;
                        }
                    }

                    var worldPosition = MapService.GetPositionWithOffset(position, description.Size);

                    if (animationModel != null)
                    {
                        View.Remove(entityId, animationModel.Path);
                    }
                }
            }
        }

        /// <summary>
        /// Replays the construction-complete effect on every laboratory entity; neither the
        /// research type nor targetID narrows which ones.
        /// </summary>
        private void HandleResearchTypeUpgradedSignal(ResearchType type, int targetID)
        {
            var list = ListPool<int>.Allocate();
            EntityService.GetEntityIDsOfType(LaboratorySetModel.EntityTypes, list);
            for (int i = 0; i < list.Count; i++)
            {
                var entityId = list[i];
                // Each call re-checks that the id is still in EntityInstances.
                PlayEntityConstructedAnimation(entityId);
            }
            ListPool<int>.Free(ref list);
        }

        /// <summary>
        /// Entities missing from EntityInstances are ignored. Footprint sizes 1 to 5 each map to
        /// their own construction-complete type; any other size resolves no model, so nothing is
        /// spawned.
        /// </summary>
        private void PlayEntityConstructedAnimation(int entityId)
        {
            if (EntitySetModel.EntityInstances.ContainsKey(entityId))
            {
                var entityModel = EntitySetModel.GetEntityModelByID(entityId);
                var entityMutableModel = EntitySetModel.GetEntityModelByID(entityId);

                if (entityModel != null && entityMutableModel != null)
                {
                    AnimationModel animationModel = null;
                    var position = entityMutableModel.Coordinates;
                    var description = EntityService.GetEntityViewDescriptionByType(entityModel.Type);

                    if (description != null)
                    {
                        switch (description.Size)
                        {
                            case 1:
                            {
                                animationModel = GameConfigs.Get<AnimationModel>(AnimationType.ConstructionComplete1x1);
                                break;
                            }
                            case 2:
                            {
                                animationModel = GameConfigs.Get<AnimationModel>(AnimationType.ConstructionComplete2x2);
                                break;
                            }
                            case 3:
                            {
                                animationModel = GameConfigs.Get<AnimationModel>(AnimationType.ConstructionComplete3x3);
                                break;
                            }
                            case 4:
                            {
                                animationModel = GameConfigs.Get<AnimationModel>(AnimationType.ConstructionComplete4x4);
                                break;
                            }
                            case 5:
                            {
                                animationModel = GameConfigs.Get<AnimationModel>(AnimationType.ConstructionComplete5x5);
                                break;
                            }
                        }
                        // The world position is computed for every size but is used only when a
                        // model was found.
                        var worldPosition = MapService.GetPositionWithOffset(position, description.Size);

                        if (animationModel != null)
                        {
                            View.Spawn(entityId, animationModel.Path, worldPosition);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the Boosting and Upgrading states have effects. For other states the model is still
        /// resolved, which also fills in the world coordinates, but nothing is spawned.
        /// </summary>
        private void HandleEntityEnteredStateSignal(int entityId, EntityStateType entityStateType)
        {
            var play = entityStateType == EntityStateType.Boosting || entityStateType == EntityStateType.Upgrading;

            Vector3 coordinates = Vector3.zero;
            var animationModel = GetModelForBuidlingAndState(entityId, entityStateType, ref coordinates);

            if (play && animationModel != null)
            {
                View.Spawn(entityId, animationModel.Path, coordinates);
            }
        }

        /// <summary>
        /// Removes the effect added on entry for the same state, relying on
        /// GetModelForBuidlingAndState resolving the same path on exit as on entry.
        /// </summary>
        private void HanldeEntityExitedStateSignal(int entityId, EntityStateType entityStateType)
        {
            var play = entityStateType == EntityStateType.Boosting || entityStateType == EntityStateType.Upgrading;

            Vector3 coordinates = Vector3.zero;
            var animationModel = GetModelForBuidlingAndState(entityId, entityStateType, ref coordinates);

            if (play && animationModel != null)
            {
                View.Remove(entityId, animationModel.Path);
            }
        }

        /// <summary>
        /// Resolves an AnimationType from boostability, state and footprint, and returns the
        /// GameConfigs entry for it. worldCoordinates is written only when the entity has a view
        /// description; otherwise it keeps the caller's value.
        /// </summary>
        private AnimationModel GetModelForBuidlingAndState(int entityId, EntityStateType entityStateType, ref Vector3 worldCoordinates)
        {
            // Stays None whenever no rule below matches, and the final lookup is then made with
            // None.
            AnimationType animationType = AnimationType.None;

            if (EntitySetModel.EntityInstances.ContainsKey(entityId))
            {
                var entityModel = EntitySetModel.GetEntityModelByID(entityId);
                var entityMutableModel = EntitySetModel.GetEntityModelByID(entityId);

                if (entityModel != null && entityMutableModel != null)
                {
                    var position = entityMutableModel.Coordinates;
                    var description = EntityService.GetEntityViewDescriptionByType(entityModel.Type);
                    // Without a view description there is no footprint, so no effect is resolved.
                    if (description == null)
                    {
                        return GameConfigs.Get<AnimationModel>(animationType);
                    }
                    // Set before the state checks, so the coordinates are filled in even when the
                    // result ends up None.
                    worldCoordinates = MapService.GetPositionWithOffset(position, description.Size);

                    var boostDescription = BoostService.GetEntityBoostDescription(entityModel.Type);

                    // Boostable entities get an effect only while Boosting; an Upgrading state on
                    // them leaves the type at None.
                    if (boostDescription != null) // Entity is boostable
                    {
                        if (entityStateType == EntityStateType.Boosting)
                        {
                            if (description != null)
                            {
                                animationType = AnimationType.ConstructionBoost;
                            }
                        }
                    }
                    else // Entity is not boostable
                    {
                        // Non-boostable entities get an effect only while Upgrading. Headquarters
                        // and ArmyCamp have their own types; other buildings go by footprint, so a
                        // 3x3 building gets ConstructionUpgrade3x3, while sizes outside 2 to 4
                        // stay at None.
                        if (entityStateType == EntityStateType.Upgrading)
                        {
                            if (entityModel.Type == EntityType.Headquarters)
                            {
                                animationType = AnimationType.ConstructionUpgradeHQ;
                            }
                            else if (entityModel.Type == EntityType.ArmyCamp)
                            {
                            animationType = AnimationType.ConstructionUpgradeArmyCamp;
                        }
                        else
                        {
                            switch (description.Size)
                            {
                                case 2:
                                {
                                    animationType = AnimationType.ConstructionUpgrade2x2;
                                    break;
                                }
                                case 3:
                                {
                                    animationType = AnimationType.ConstructionUpgrade3x3;
                                    break;
                                }
                                case 4:
                                {
                                    animationType = AnimationType.ConstructionUpgrade4x4;
                                    break;
                                }
                            }
                        }
                    }
                }
                }
                }

            // Reached on every path except a missing view description; GameConfigs decides what a
            // None lookup gives, which is why both state handlers check the result for null.
            return GameConfigs.Get<AnimationModel>(animationType);
        }

        private void PlayEntityCurrencyAnimation(int entityId, CurrencyType currencyType)
        {
        }

        /// <summary>
        /// Moves the view's effects for an entity to the world position of its new map position,
        /// offset by footprint size like the spawn positions; isPlaceable does not affect this.
        /// </summary>
        private void HandleEntityViewRepositionedSignal(int entityId, Vector2 position, bool isPlaceable)
        {
            if (EntitySetModel.EntityInstances.ContainsKey(entityId))
            {
                var entityModel = EntitySetModel.GetEntityModelByID(entityId);
                var description = EntityService.GetEntityViewDescriptionByType(entityModel.Type);
                var worldPosition = MapService.GetPositionWithOffset(position, description.Size);

                View.Reposition(entityId, worldPosition);
            }
        }
    }
}
