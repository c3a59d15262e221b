/*
 * Runs data-driven state machines for units and buildings, each held in a RuntimeBehavior record.
 * Every Update first refreshes each behavior's battle-target flags, moves navigating units along
 * their paths by elapsed time, and resets behaviors whose watcher conditions pass. It then either
 * exits the current transition and picks the next one, or enters a transition that is still
 * pending. A transition is picked from the behavior's States by matching FromState, and all of its
 * conditions must pass; entering it dispatches view signals and may start a timer that holds the
 * state. Contract, destruction, stop and building-visibility events reset the behaviors they
 * affect, and target search asks the attack service in two passes before building an approach
 * path.
 */
using System.Collections.Generic;
using jalnemex.core;
using jalnemex.core.collections;
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.ai.targeting;
using jalnemex.strategy.entity.health;
using jalnemex.strategy.entity.projectile;
using jalnemex.strategy.entity.stealth;
using jalnemex.strategy.pathfinding;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using UnityEngine;

namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Keeps no per-entity state of its own: all timers, targets, paths and flags live on the
    /// RuntimeBehavior objects in RuntimeBehaviors, and the loops here reach them by index.
    /// </summary>
    public class GameBehaviorService
    {
        /// <summary>
        /// Looked up three ways in this class: by position with Count() and the indexer, by
        /// behavior ID, and by owning GameEntity.
        /// </summary>
        [Inject]
        public IComponentRepository<RuntimeBehavior, GameEntity> RuntimeBehaviors { get; set; }
        [Inject]
        public GameEntityService GameEntityService { get; set; }

        /// <summary>
        /// Wall-clock local time. Every cooldown end time and every navigation progress value in
        /// this class is measured against it.
        /// </summary>
        public System.DateTime Now
        {
            get { return System.DateTime.Now; }
        }

        [Inject]
        public SetEntityRotationSignal SetEntityRotationSignal { get; set; }

        [Inject]
        public SetEntityAnimationSignal SetEntityAnimationSignal { get; set; }

        [Inject]
        public SetEntityPathSignal SetEntityPathSignal { get; set; }

        [Inject]
        public SetEntityVisibleSignal SetEntityVisibleSignal { get; set; }

        [Inject]
        public SetEntityPositionSignal SetEntityPositionSignal { get; set; }

        [Inject]
        public SetEntityTargetSignal SetEntityTargetSignal { get; set; }

        [Inject]
        public SetEntityStopAllSignal SetEntityStopAllSignal { get; set; }

        [Inject]
        public SetEntityAttackSignal SetEntityAttackSignal { get; set; }

        [Inject]
        public jalnemex.strategy.entity.projectile.SpawnProjectileSignal SpawnProjectileSignal { get; set; }

        [Inject]
        public PathSeeker PathSeeker { get; set; }

        [Inject]
        public BuildingService BuildingService { get; set; }

        [Inject]
        public IAttackService AttackService { get; set; }

        [Inject]
        public ContractLaunchSignal ContractLaunchSignal { get; set; }

        [Inject]
        public ContractCollectingSignal ContractCollectingSignal { get; set; }

        [Inject]
        public ContractCanceledSignal ContractCanceledSignal { get; set; }

        [Inject]
        public ContractService ContractService { get; set; }

        [Inject]
        public BuilderService BuilderService { get; set; }

        [Inject]
        public EntityDestroyingSignal EntityDestroyingSignal { get; set; }

        /// <summary>
        /// Both listened to and dispatched by this service, so SetVisibility on a building feeds
        /// straight back into OnBuildingVisibilityChanged.
        /// </summary>
        [Inject]
        public EntityVisibilityChangedSignal EntityVisibilityChangedSignal { get; set; }

        [Inject]
        public DamageEntitySignal DamageEntitySignal { get; set; }

        [Inject]
        public EntityHealthService EntityHealthService { get; set; }

        [Inject]
        public EntityStealthService EntityStealthService { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public StopBehaviorSignal StopBehaviorSignal { get; set; }

        [Inject]
        public global::army.controller.UnitDetonatedSignal UnitDetonatedSignal { get; set; }

        /// <summary>
        /// Supplies the per-unit-type path weights used for the final approach in GetTarget, and is
        /// told when a wall becomes the chosen target.
        /// </summary>
        [Inject]
        public MapWeightController MapWeightController { get; set; }

        [Inject]
        public MapService MapService { get; set; }

        /// <summary>
        /// Wires the event handlers. Canceled and collecting contracts both go to
        /// OnContractRemoved, so a builder is released the same way in either case.
        /// </summary>
        [PostConstruct]
        public void PostConstruct()
        {
            StopBehaviorSignal.AddListener(OnBehaviorStopped);
            ContractLaunchSignal.AddListener(OnContractLaunched);
            ContractCanceledSignal.AddListener(OnContractRemoved);
            ContractCollectingSignal.AddListener(OnContractRemoved);
            EntityDestroyingSignal.AddListener(OnEntityDead);
            EntityVisibilityChangedSignal.AddListener(OnBuildingVisibilityChanged);
        }

        /// <summary>
        /// Looks the behavior up by its own ID, not by owner. It only dispatches a stop-all for the
        /// entity and leaves CurrentTransition and the timers as they are.
        /// </summary>
        private void OnBehaviorStopped(int behaviorID)
        {
            var runtimeBehavior = RuntimeBehaviors.GetByID(behaviorID);
            if (runtimeBehavior != null)
            {
                StopAnyAction(runtimeBehavior);
            }
        }

        /// <summary>
        /// The building's own behavior, if any, just records the new visibility. Every unit that
        /// already has a battle target then weighs this building against that target. This runs for
        /// both showing and hiding, because the visible argument is not checked in the loop.
        /// </summary>
        private void OnBuildingVisibilityChanged(int buildingID, bool visible)
        {
            var gameEntity = GameEntity.Building(buildingID);
            var currentBehaviorForVisibilityChange = RuntimeBehaviors.GetByOwner(gameEntity);
            if (currentBehaviorForVisibilityChange != null)
            {
                currentBehaviorForVisibilityChange.Visible = visible;
            }

            for (var i = 0; i < RuntimeBehaviors.Count(); i++)
            {
                var item = RuntimeBehaviors[i];
                var unitEntity = item.GameEntity;
                if (unitEntity.Type != GameEntityType.Unit)
                {
                    continue;
                }

                var cachedBattleTarget = item.BattleTarget;
                if (cachedBattleTarget.IsEmpty)
                {
                    continue;
                }

                var unitOffenceData = GameEntityService.GetOffenceData(unitEntity);
                var newTargetData = GameEntityService.GetTargetData(gameEntity);
                var cachedTargetData = GameEntityService.GetTargetData(cachedBattleTarget);

                // Preference is judged against the unit's offence data, so the same building can
                // be preferred by one unit and not by another.
                var newEntityIsPreferred = unitOffenceData.IsPreferred(newTargetData.TargetType);
                var cachedEntityIsPreferred = unitOffenceData.IsPreferred(cachedTargetData.TargetType);

                var sameTargetType = newEntityIsPreferred == cachedEntityIsPreferred;
                // Skips the building only when the current target is preferred and the new one is
                // not. Example: new=false, cached=true skips; new=true, cached=false goes on to
                // the distance check, as do two equal values.
                if (!sameTargetType && !newEntityIsPreferred)
                {
                    continue;
                }

                var newTargetDistance = GameEntityService.DistanceBetweenCenters(gameEntity, unitEntity);
                var oldTargetDistance = GameEntityService.DistanceBetweenCenters(cachedBattleTarget, unitEntity);

                // Only a strictly closer building triggers a reset. Example: new 6.0 against old
                // 6.0 keeps the current plan. ResetBehavior leaves BattleTarget unchanged; it is
                // replaced only if the restarted machine reaches SEARCH_TARGET_TO_ATTACK.
                var newTargetIsCloser = newTargetDistance < oldTargetDistance;

                if (newTargetIsCloser)
                {
                    ResetBehavior(item);
                }
            }
        }

        /// <summary>
        /// Stops the dying entity's own actions first. Only a building's death makes other
        /// behaviors reconsider, because units only attack buildings here (see GetTargetResponses).
        /// </summary>
        private void OnEntityDead(GameEntity gameEntity)
        {
            var currentBehaviorForDestroy = RuntimeBehaviors.GetByOwner(gameEntity);
            if (null != currentBehaviorForDestroy)
            {
                StopAnyAction(currentBehaviorForDestroy);
            }

            if (gameEntity.Type == GameEntityType.Building)
            {
                for (var i = 0; i < RuntimeBehaviors.Count(); i++)
                {
                    var item = RuntimeBehaviors[i];
                    if (RecalculateOnDeath(gameEntity, item))
                    {
                        // Clears the target before the reset so that no reference to a stale or
                        // dead building survives into the new run.
                        item.BattleTarget = GameEntity.Empty;
                        ResetBehavior(item);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true for a unit that was hitting the dead building, or that has no current
        /// transition. Otherwise it reruns the full target search and returns true if the search
        /// finds a different target or a strictly lower cost than LastCost. Example: LastCost 12
        /// and new cost 9 gives true; cost 12 with the same target gives false. Buildings always
        /// get false.
        /// </summary>
        protected bool RecalculateOnDeath(GameEntity deadGameEntity, RuntimeBehavior item)
        {
            if (item.GameEntity.Type != GameEntityType.Unit)
            {
                return false;
            }

            if (item.BattleTarget == deadGameEntity)
            {
                return true;
            }

            var currentTransition = item.CurrentTransition;
            if (null == currentTransition)
            {
                return true;
            }

            var shouldResetBehavior = false;
            var currentBattleTarget = item.BattleTarget;
            // Scratch list that only receives GetTarget's path. The path is discarded, since only
            // the target and the cost are compared.
            var path = ListPool<Coordinate>.Allocate();
            GameEntity target;
            float cost;

            if (GetTarget(item, path, out target, out cost))
            {
                if (target != currentBattleTarget ||
                    item.LastCost > cost)
                {
                    shouldResetBehavior = true;
                }
            }
            ListPool<Coordinate>.Free(ref path);

            return shouldResetBehavior;
        }

        /// <summary>
        /// Ignores contracts that are not builder contracts. If no builder is attached, or the
        /// builder has no behavior, nothing changes; otherwise the builder's contract fields are
        /// cleared and its machine restarts from INACTIVE.
        /// </summary>
        private void OnContractRemoved(Contract contract)
        {
            if (!ContractService.IsBuilderContract(contract))
            {
                return;
            }

            var builder = BuilderService.GetBuilderAttachedToContract(contract);
            if (null != builder)
            {
                var behavior = RuntimeBehaviors.GetByOwner(GameEntity.Unit(builder.ID));
                if (null != behavior)
                {
                    behavior.ContractBuilding = GameEntity.Empty;
                    behavior.HaveContract = false;
                    ResetBehavior(behavior);
                }
            }
        }

        /// <summary>
        /// Binds the attached builder's behavior to the contract's entity as a building and sets
        /// HaveContract. The restart then lets transitions that read these fields be picked.
        /// </summary>
        private void OnContractLaunched(Contract contract)
        {
            if (!ContractService.IsBuilderContract(contract))
            {
                return;
            }

            int contractedEntityId = contract.EntityId;
            var builder = BuilderService.GetBuilderAttachedToContract(contract);
            var behavior = RuntimeBehaviors.GetByOwner(GameEntity.Unit(builder.ID));
            var contractedEntity = GameEntity.Building(contractedEntityId);

            behavior.ContractBuilding = contractedEntity;
            behavior.HaveContract = true;
            ResetBehavior(behavior);
        }

        /// <summary>
        /// Order matters. The current action is ended first, which clears the timer and stops the
        /// entity. Nulling the transition makes SelectNextTransition start from "INACTIVE".
        /// TryNextState then ends the action again, so two stop-all signals go out.
        /// </summary>
        private void ResetBehavior(RuntimeBehavior runtimeBehavior)
        {
            EndCurrentAction(runtimeBehavior);
            runtimeBehavior.CurrentTransition = null;
            TryNextState(runtimeBehavior);
        }

        /// <summary>
        /// A MinValue end time together with HasTimeExit=false makes the last branch of
        /// StateNeedsExit true at once. That is how a cancelled timer turns into an immediate exit
        /// on the next check.
        /// </summary>
        protected void EndCurrentAction(RuntimeBehavior behavior)
        {
            behavior.CurrentActionEndTime = System.DateTime.MinValue;
            behavior.HasTimeExit = false;

            StopAnyAction(behavior);
        }

        /// <summary>
        /// If nothing qualifies, the old transition is kept. Because EndCurrentAction has already
        /// cleared the timer, StateNeedsExit stays true, and selection is retried every Update
        /// until a transition passes.
        /// </summary>
        protected bool SetNextTransition(RuntimeBehavior behavior)
        {
            var nextTransition = SelectNextTransition(behavior);
            if (null != nextTransition)
            {
                behavior.CurrentTransition = nextTransition;
            }
            return null != nextTransition;
        }

        /// <summary>
        /// A transition that is itself an IBehavior is entered by pushing it as a nested machine.
        /// This reports that such a push is still pending.
        /// </summary>
        protected bool StateNeedsEnter(RuntimeBehavior behavior)
        {
            return behavior.CurrentTransition is IBehavior &&
                   !behavior.ReturnedFromSubStatemachine;
        }

        /// <summary>
        /// Cases: no transition always exits, so idle behaviors keep polling from INACTIVE. A
        /// nested machine that has not yet returned exits only when its ToState is
        /// EXIT_STATEMACHINE. Any other transition exits on the next check if it has no timer, or
        /// once its end time has passed. Example: SetCooldown(2) at 10.0s gives false at 11.9s and
        /// true at 12.0s.
        /// </summary>
        protected bool StateNeedsExit(RuntimeBehavior behavior)
        {
            if (null == behavior.CurrentTransition)
            {
                return true;
            }

            if (behavior.CurrentTransition is IBehavior &&
                !behavior.ReturnedFromSubStatemachine)
            {
                var shouldEnterStatemachine = behavior.CurrentTransition.ToState == "EXIT_STATEMACHINE";
                return shouldEnterStatemachine;
            }

            return !behavior.HasTimeExit || (behavior.HasTimeExit && behavior.CurrentActionEndTime <= Now);
        }

        /// <summary>
        /// Called after ExitTransition in Update, so the exit hooks (shots, detonation) run before
        /// the stop-all that EndCurrentAction dispatches.
        /// </summary>
        void TryNextState(RuntimeBehavior behaviorAction)
        {
            EndCurrentAction(behaviorAction);
            var nextStateFound = SetNextTransition(behaviorAction);
            if (nextStateFound)
            {
                EnterTransition(behaviorAction);
            }
        }

        /// <summary>
        /// The first transition in the behavior's States order whose FromState matches and whose
        /// conditions all pass wins, so list order is the priority. Both scratch lists go back to
        /// the pool; the returned transition is an element of States and not of a pooled list.
        /// </summary>
        protected IBehaviorTransition SelectNextTransition(RuntimeBehavior runtimeBehavior)
        {
            var currentState = runtimeBehavior.CurrentTransition == null
                ? "INACTIVE" : runtimeBehavior.CurrentTransition.ToState;
            IBehaviorTransition transitionToExecute = null;

            var unfilteredStateBuffer = ListPool<IBehaviorTransition>.Allocate();
            var filteredStateBuffer = ListPool<IBehaviorTransition>.Allocate();

            GetTransitionsFrom(runtimeBehavior.Behavior, currentState, unfilteredStateBuffer);
            var filtedStateWasFound = FilterPassedTransitions(runtimeBehavior, unfilteredStateBuffer, filteredStateBuffer);
            if (filtedStateWasFound)
            {
                transitionToExecute = filteredStateBuffer[0];
            }

            ListPool<IBehaviorTransition>.Free(ref filteredStateBuffer);
            ListPool<IBehaviorTransition>.Free(ref unfilteredStateBuffer);

            return transitionToExecute;
        }

        /// <summary>
        /// A nested machine is pushed, and nothing else happens: no timer and no action. For a
        /// plain transition the return flag is cleared, the start time is stamped, and a positive
        /// Time becomes a cooldown. The action for ToState then runs. Actions that call SetCooldown
        /// themselves (NAVIGATING, ATTACK, DETONATE) replace that Time-based cooldown. An unknown
        /// ToState runs no action.
        /// </summary>
        protected void EnterTransition(RuntimeBehavior behavior)
        {
            var behaviorTransition = behavior.CurrentTransition;
            var subBehavior = behaviorTransition as IBehavior;
            if (null != subBehavior && !behavior.ReturnedFromSubStatemachine)
            {
                behavior.PushBehavior(subBehavior);
                return;
            }

            behavior.ReturnedFromSubStatemachine = false;

            behavior.CurrentActionStartTime = Now;

            if (behaviorTransition.Time > 0)
            {
                SetCooldown(behavior, behaviorTransition.Time);
            }

            switch (behaviorTransition.ToState)
            {
                case "PATHFIND": Pathfind(behavior); break;
                case "NAVIGATING": Navigate(behavior); break;
                case "HIDING_ON": SetVisibility(behavior, false); break;
                case "HIDING_OFF": SetVisibility(behavior, true); break;
                case "LOOK_AT_TARGET": SetLookRotation(behavior); break;
                case "PLAYING_ANIMATION": SetAnimation(behavior, true); break;
                // Stores a value in [0,1] on the behavior. Nothing in this class reads it back.
                case "RANDOMIZE": behavior.RandomValue = Random.value; break;
                case "ATTACK": StartAttack(behavior); break;
                case "TELEPORT": Teleport(behavior); break;
                case "DETONATE": StartDetonate(behavior); break;
                case "SEARCH_TARGET_TO_ATTACK": SearchAttackTarget(behavior); break;
                case "TARGET_PLAY_ANIMATION": TargetPlayAnimation(behavior, true); break;
                case "TARGET_STOP_ANIMATION": TargetPlayAnimation(behavior, false); break;
                case "DIE": Die(behavior); break;
                case "EXIT_STATEMACHINE": behavior.PopBehavior(); break;
                case "TARGET_SELECTED": TargetSelected(behavior); break;
                case "RANDOM_LOOK_ROTATION": RandomLookRotation(behavior); break;
            }
        }

        /// <summary>
        /// Buildings still under construction are not turned. For everything else a random facing
        /// point is dispatched as a rotation.
        /// </summary>
        private void RandomLookRotation(RuntimeBehavior behavior)
        {
            if (behavior.GameEntity.Type == GameEntityType.Building &&
                EntityService.IsUnderConstruction(behavior.GameEntity.ID))
            {
                return;
            }

            // Every pooled info object in this class goes back to its shared pool right after
            // Dispatch, so listeners must copy what they need during the call.
            var info = SharedPools.Default<EntityRotationInfo>().Allocate();
            GameEntity headquarters;
            var from = Coordinate.ToVector2(GameEntityService.GetCenterCoordinatePosition(behavior.GameEntity));
            Vector2 target;
            // With a headquarters, the unit direction from the headquarters to the entity is
            // rotated by a random angle in [-150, 150] degrees about Z. The target is one unit
            // along it. The result faces away from the headquarters, and never within 30 degrees
            // of facing straight at it. Example: an angle of 0 faces directly away.
            if (GameEntityService.GetFirstOfType(EntityType.Headquarters, out headquarters))
            {
                var headquartersPoisition = Coordinate.ToVector2(GameEntityService.GetCenterCoordinatePosition(headquarters));
                var fromHqV = (from - headquartersPoisition).normalized;
                var randomAngle = Random.Range(-150f, 150f);
                var fromHqVRandom = (Vector2)(Quaternion.AngleAxis(randomAngle, Vector3.forward) * (Vector3)fromHqV);
                target = from + fromHqVRandom;
            }
            else
            {
                // With no headquarters, the facing point is a random offset inside the unit circle
                // around the entity.
                target = from + Random.insideUnitCircle;
            }
            info.GameEntity = behavior.GameEntity;
            info.Target = Coordinate.FromVector2(target);
            SetEntityRotationSignal.Dispatch(info);

            SharedPools.Default<EntityRotationInfo>().Free(ref info);
        }

        /// <summary>
        /// Tells the view which entity is now being attacked, including the target's center in
        /// world space for aiming.
        /// </summary>
        private void TargetSelected(RuntimeBehavior behavior)
        {
            var info = SharedPools.Default<EntityTargetingInfo>().Allocate();

            info.Attacker = behavior.GameEntity;
            info.Target = behavior.BattleTarget;
            info.TargetCenterPosition = GameEntityService.GetCenterWorldPosition(behavior.BattleTarget);

            SetEntityTargetSignal.Dispatch(info);

            SharedPools.Default<EntityTargetingInfo>().Free(ref info);
        }

        /// <summary>
        /// Only ATTACK and DETONATE have exit work. Their damage happens here, after the cooldown
        /// set on entry has run out, not when the state is entered.
        /// </summary>
        protected void ExitTransition(RuntimeBehavior behavior)
        {
            var behaviorTransition = behavior.CurrentTransition;

            if (null == behaviorTransition) { return; }

            switch (behaviorTransition.ToState)
            {
                case "ATTACK": FinishAttack(behavior); break;
                case "DETONATE": FinishDetonate(behavior); break;
            }
        }

        /// <summary>
        /// Target flags are refreshed first, so that watchers and transition conditions checked
        /// this frame see current alive and in-range values. Watchers may reset a behavior before
        /// the main loop. A reset behavior whose new transition has no timer can advance again in
        /// this same frame. In the main loop, exiting takes precedence over entering.
        /// </summary>
        public void Update()
        {
            UpdateRuntineBehavior();
            UpdatePositions();
            UpdateWatchers();

            for (int i = 0; i < RuntimeBehaviors.Count(); i++)
            {
                var item = RuntimeBehaviors[i];
                if (StateNeedsExit(item))
                {
                    ExitTransition(item);
                    TryNextState(item);
                }
                else if (StateNeedsEnter(item))
                {
                    EnterTransition(item);
                }
            }
        }

        /// <summary>
        /// Only the "HOME" target is handled: a random animation from the transition plays or stops
        /// on the home building. Any other Target, or an empty home building, does nothing.
        /// </summary>
        void TargetPlayAnimation(RuntimeBehavior runtimeBehavior, bool state)
        {
            var gameEntity = GameEntity.Empty;
            switch (runtimeBehavior.CurrentTransition.Target)
            {
                case "HOME": gameEntity = runtimeBehavior.HomeBuilding; break;
            }
            if (gameEntity.IsEmpty) { return; }

            var animation = runtimeBehavior.CurrentTransition.Animations.GetRandom();

            if (!animation.IsNullOrEmpty())
            {
                var info = SharedPools.Default<EntityAnimationInfo>().Allocate();
                info.AnimationName = animation;
                info.GameEntity = gameEntity;
                info.State = state;
                SetEntityAnimationSignal.Dispatch(info);

                SharedPools.Default<EntityAnimationInfo>().Free(ref info);
            }
        }

        public void UpdateRuntineBehavior()
        {
            for (int i = 0; i < RuntimeBehaviors.Count(); i++)
            {
                var item = RuntimeBehaviors[i];
                UpdateBattleTargetInfo(item);
            }
        }

        /// <summary>
        /// With no target, TargetAlive and TargetWithinRange keep whatever values they had. Range
        /// is strict at both ends and uses plain coordinate positions, not centers. Example:
        /// RangeMin 0 and RangeMax 5 give false at distance 5 and true at 4.9.
        /// </summary>
        void UpdateBattleTargetInfo(RuntimeBehavior item)
        {
            var battleTarget = item.BattleTarget;
            if (battleTarget.IsEmpty) { return; }

            var targetAlive = GameEntityService.IsEntityAlive(battleTarget);
            var targetWithinRange = false;
            if (targetAlive)
            {
                var targetPosition = GameEntityService.GetCoordinatePosition(battleTarget);
                var entityPosition = GameEntityService.GetCoordinatePosition(item.GameEntity);
                var entityDistance = Coordinate.Distance(entityPosition, targetPosition);
                var rangedEffect = GameEntityService.GetRangedEffect(item.GameEntity);
                targetWithinRange = entityDistance < rangedEffect.RangeMax &&
                                    entityDistance > rangedEffect.RangeMin;
            }

            item.TargetAlive = targetAlive;
            item.TargetWithinRange = targetWithinRange;
        }

        /// <summary>
        /// The watcher is keyed on the ToState of the current transition, and only the first
        /// matching watcher is used. Because AllPassed treats an empty condition list as passing, a
        /// matching watcher with no conditions resets its behavior every frame.
        /// </summary>
        public void UpdateWatchers()
        {
            for (int i = 0; i < RuntimeBehaviors.Count(); i++)
            {
                var item = RuntimeBehaviors[i];
                if (item.CurrentTransition == null) { continue; }
                var comingState = item.CurrentTransition.ToState;

                var stateWatcher = GetWatcherToState(item, comingState);

                if (null == stateWatcher) { continue; }

                if (AllPassed(item, stateWatcher.Conditions))
                {
                    ResetBehavior(item);
                }
            }
        }

        /// <summary>
        /// Buildings are skipped. A unit moves only while its path is non-empty and the transition
        /// is NAVIGATING. The model position is set directly; the view animates from the
        /// SetEntityPathSignal sent by Navigate.
        /// </summary>
        public void UpdatePositions()
        {
            for (int i = 0; i < RuntimeBehaviors.Count(); i++)
            {
                var item = RuntimeBehaviors[i];
                if (item.GameEntity.Type == GameEntityType.Building) { continue; }

                if (!item.Path.IsNullOrEmpty() && item.CurrentTransition != null && item.CurrentTransition.ToState == "NAVIGATING")
                {
                    // Start and end come from Navigate's SetCooldown, so the interval equals the
                    // travel duration. Example: start 0s, end 4s, now 1s gives percent 0.25. A
                    // value within 0.01 of 1 snaps to exactly 1; anything else is clamped to
                    // [0,1].
                    var ticksInterval = (item.CurrentActionEndTime - item.CurrentActionStartTime).Ticks;
                    var ticks = (Now - item.CurrentActionStartTime).Ticks;
                    var path = item.Path;
                    var percent = (float)ticks / (float)ticksInterval;
                    if (System.Math.Abs(percent - 1f) < 0.01f)
                    {
                        percent = 1f;
                    }
                    else
                    {
                        percent = Mathf.Clamp(percent, 0f, 1f);
                    }
                    var currentCoordinate = Coordinate.GetCurrentCoordinate(path, percent);
                    GameEntityService.SetCoordinatePosition(item.GameEntity, currentCoordinate);
                }
            }
        }

        /// <summary>
        /// Appends matches in States order and never clears the buffer, so the caller supplies the
        /// list it wants filled.
        /// </summary>
        protected bool GetTransitionsFrom(IBehavior behavior, string state, List<IBehaviorTransition> buffer)
        {
            var result = false;

            foreach (var transition in behavior.States)
            {
                if (transition.FromState == state)
                {
                    result = true;
                    buffer.Add(transition);
                }
            }

            return result;
        }

        /// <summary>
        /// Keeps the input order, which is why SelectNextTransition can take element 0 as the
        /// highest priority.
        /// </summary>
        protected bool FilterPassedTransitions(RuntimeBehavior runtimeBehavior, List<IBehaviorTransition> transitions, List<IBehaviorTransition> buffer)
        {
            bool result = false;
            for (int i = 0; i < transitions.Count; i++)
            {
                var transition = transitions[i];
                var conditions = transition.Conditions;
                var allPassed = AllPassed(runtimeBehavior, conditions);
                if (allPassed)
                {
                    result = true;
                    buffer.Add(transition);
                }
            }

            return result;
        }

        /// <summary>
        /// A null or empty list passes. The &amp;= does not short-circuit, so every condition's
        /// Pass runs even after one has failed.
        /// </summary>
        protected bool AllPassed(RuntimeBehavior runtimeBehavior, List<IBehaviorCondition> conditions)
        {
            var allPassed = true;
            if (!conditions.IsNullOrEmpty())
            {
                for (int i = 0; i < conditions.Count; i++)
                {
                    var condition = conditions[i];
                    allPassed &= condition.Pass(runtimeBehavior);
                }
            }
            return allPassed;
        }

        protected BehaviorTransitionWatcher GetWatcherToState(RuntimeBehavior runtimeBehavior, string toState)
        {
            if (runtimeBehavior.Behavior.Watchers.IsNullOrEmpty())
                return null;

            for (int i = 0; i < runtimeBehavior.Behavior.Watchers.Count; i++)
            {
                var watcher = runtimeBehavior.Behavior.Watchers[i];
                if (watcher.ToState == toState)
                {
                    return watcher;
                }
            }

            return null;
        }

        /// <summary>
        /// The result is stored even when the search fails. In that case GetTarget leaves
        /// BattleTarget Empty and LastCost at float.MaxValue. UpdateBattleTargetInfo then returns
        /// early for an empty target, so the old flags stay.
        /// </summary>
        protected void SearchAttackTarget(RuntimeBehavior behavior)
        {
            behavior.Path.Clear();

            GameEntity target;
            float cost;
            var hasSuccess = GetTarget(behavior, behavior.Path, out target, out cost);
            behavior.BattleTarget = target;
            behavior.LastCost = cost;
            UpdateBattleTargetInfo(behavior);
        }

        /// <summary>
        /// Maps the transition's Target name onto one of the entities stored on the behavior. An
        /// unrecognised name leaves the target Empty, and LookAt is still called.
        /// </summary>
        protected void SetLookRotation(RuntimeBehavior runtimeBehavior)
        {
            var target = GameEntity.Empty;
            switch (runtimeBehavior.CurrentTransition.Target)
            {
                case "BATTLE_TARGET": target = runtimeBehavior.BattleTarget; break;
                case "CONTRACT_BUILDING": target = runtimeBehavior.ContractBuilding; break;
                case "VILLAGER_TARGET_BUILDING": target = runtimeBehavior.VillagerTargetBuilding; break;
            }
            LookAt(runtimeBehavior, target);
        }

        protected void LookAt(RuntimeBehavior runtimeBehavior, GameEntity lookAtTarget)
        {
            var info = SharedPools.Default<EntityRotationInfo>().Allocate();
            var target = GameEntityService.GetCenterCoordinatePosition(lookAtTarget);

            info.GameEntity = runtimeBehavior.GameEntity;
            info.Target = target;
            SetEntityRotationSignal.Dispatch(info);

            SharedPools.Default<EntityRotationInfo>().Free(ref info);
        }

        /// <summary>
        /// Only informs the view; the model position has to be set separately, as Teleport does.
        /// </summary>
        protected void SetPosition(RuntimeBehavior runtimeBehavior, Coordinate coordinate)
        {
            var entityPositionInfo = SharedPools.Default<EntityPositionInfo>().Allocate();
            entityPositionInfo.GameEntity = runtimeBehavior.GameEntity;
            entityPositionInfo.Coordinate = coordinate;
            SetEntityPositionSignal.Dispatch(entityPositionInfo);

            SharedPools.Default<EntityPositionInfo>().Free(ref entityPositionInfo);
        }

        /// <summary>
        /// The Path is cleared first, so if no destination or path is found it stays empty. The
        /// Target name picks the destination. RANDOM_BUILDER_WP picks a random point on the
        /// contract building's front outer perimeter, or Coordinate.Empty when that list is empty.
        /// RANDOM_VILLAGER_BUILDING_ENTRANCE also records the chosen building in
        /// VillagerTargetBuilding through the out argument.
        /// </summary>
        protected void Pathfind(RuntimeBehavior runtimeBehavior)
        {
            runtimeBehavior.Path.Clear();
            var start = GameEntityService.GetCoordinatePosition(runtimeBehavior.GameEntity);
            var homeBuilding = runtimeBehavior.HomeBuilding;

            var contractBuilding = runtimeBehavior.ContractBuilding;
            var to = Coordinate.Empty;
            var targetWasFound = false;
            var transition = runtimeBehavior.CurrentTransition;
            switch (transition.Target)
            {
                case "HOME_BUILDING_ENTRANCE":
                    targetWasFound = BuildingService.GetBuildingEntranceCoordinates(homeBuilding.ID, out to);
                    break;
                case "RANDOM_BUILDER_WP":
                    var buildingFrontOuterPerimeterCoordinates = ListPool<Coordinate>.Allocate();
                    targetWasFound = BuildingService.GetBuildingFrontOuterPerimeterCoordinates(contractBuilding.ID, buildingFrontOuterPerimeterCoordinates);
                    to = buildingFrontOuterPerimeterCoordinates.GetRandom(Coordinate.Empty);
                    ListPool<Coordinate>.Free(ref buildingFrontOuterPerimeterCoordinates);
                    break;
                case "RANDOM_VILLAGER_BUILDING_ENTRANCE":
                    to = BuildingService.GetRandomBuildingEntranceCoordinate(out runtimeBehavior.VillagerTargetBuilding);
                    targetWasFound = !Coordinate.Empty.Equals(to);
                    break;
                case "RANDOM_WITHIN_HOME":
                    to = BuildingService.GetRandomPointWithinBuilding(homeBuilding.ID);
                    targetWasFound = !Coordinate.Empty.Equals(to);
                    break;
            }

            if (targetWasFound)
            {
                var nodes = ListPool<Node>.Allocate();
                var walkables = GameEntityService.GetPathfindingMask(runtimeBehavior.GameEntity);
                var pathWasFound = false;

                while (true)
                {
                    pathWasFound = PathSeeker.Search(new PathfindingSearchParams
                    {
                        From = start,
                        To = to,
                        Path = nodes,
                        Range = 0f,
                        Walkables = walkables
                    });
                    // Retries at most once, and only for builder waypoints, with building cells
                    // added to the walkable mask. Example: a mask without the Building flag fails,
                    // gains the flag, and is searched again; a second failure breaks out because
                    // OR-ing the flag no longer changes the mask. A mask that already had the flag
                    // is searched once.
                    if (!pathWasFound &&
                        transition.Target == "RANDOM_BUILDER_WP" &&
                        (walkables | NodeType.Building) != walkables)
                    {
                        walkables |= NodeType.Building;
                    }
                    else
                    {
                        break;
                    }
                }

                if (pathWasFound)
                {
                    for (int c = 0; c < nodes.Count; c++)
                    {
                        var node = nodes[c];
                        runtimeBehavior.Path.Add((Coordinate)node);
                    }
                }
                else if (transition.FallbackPahtfindingToStraight)
                {
                    runtimeBehavior.Path.Add(start);
                    runtimeBehavior.Path.Add(to);
                }
                ListPool<Node>.Free(ref nodes);
            }
        }

        /// <summary>
        /// Uses the same destination rules as Pathfind but moves the entity at once. The model
        /// position is set, then the view is told through SetPosition. There is no pathfinding and
        /// no building-mask retry.
        /// </summary>
        protected void Teleport(RuntimeBehavior runtimeBehavior)
        {
            var homeBuilding = runtimeBehavior.HomeBuilding;
            var contractBuilding = runtimeBehavior.ContractBuilding;
            var to = Coordinate.Empty;
            var targetWasFound = false;
            var transition = runtimeBehavior.CurrentTransition;
            switch (transition.Target)
            {
                case "HOME_BUILDING_ENTRANCE":
                    targetWasFound = BuildingService.GetBuildingEntranceCoordinates(homeBuilding.ID, out to);
                    break;
                case "RANDOM_BUILDER_WP":
                    var buildingFrontOuterPerimeter = ListPool<Coordinate>.Allocate();
                    targetWasFound = BuildingService.GetBuildingFrontOuterPerimeterCoordinates(contractBuilding.ID, buildingFrontOuterPerimeter);
                    to = buildingFrontOuterPerimeter.GetRandom(Coordinate.Empty);
                    ListPool<Coordinate>.Free(ref buildingFrontOuterPerimeter);
                    break;
                case "RANDOM_VILLAGER_BUILDING_ENTRANCE":
                    to = BuildingService.GetRandomBuildingEntranceCoordinate(out runtimeBehavior.VillagerTargetBuilding);
                    targetWasFound = !Coordinate.Empty.Equals(to);
                    break;
                case "RANDOM_WITHIN_HOME":
                    to = BuildingService.GetRandomPointWithinBuilding(homeBuilding.ID);
                    targetWasFound = !Coordinate.Empty.Equals(to);
                    break;
            }

            if (targetWasFound)
            {
                GameEntityService.SetCoordinatePosition(runtimeBehavior.GameEntity, to);
                SetPosition(runtimeBehavior, to);
            }
        }

        protected void Navigate(RuntimeBehavior runtimeBehavior)
        {
            var entityPathInfo = new EntityPathInfo();
            ListExtensions.ClearOrNew(ref entityPathInfo.Path);
            var gameEntity = runtimeBehavior.GameEntity;

            entityPathInfo.Path.AddRange(runtimeBehavior.Path);
            entityPathInfo.GameEntity = gameEntity;

            var distance = Coordinate.Distance(entityPathInfo.Path);
            var movementSpeed = GameEntityService.GetMovementSpeed(gameEntity);
            // Travel time in seconds is path length divided by speed. Example: length 10 at speed
            // 2 gives 5s, used for ArrivalTime and the cooldown alike, so the state exits when
            // UpdatePositions reaches the end. Speed must be positive: zero makes the duration
            // infinite, and DateTime.AddSeconds then throws ArgumentOutOfRangeException.
            var duration = distance / movementSpeed;
            entityPathInfo.DepartTime = Now;
            entityPathInfo.ArrivalTime = Now.AddSeconds(duration);

            SetCooldown(runtimeBehavior, duration);

            SetEntityPathSignal.Dispatch(entityPathInfo);
        }

        protected void StopAnyAction(RuntimeBehavior runtimeBehavior)
        {
            var info = SharedPools.Default<EntityStopAllActionsInfo>().Allocate();
            info.GameEntity = runtimeBehavior.GameEntity;
            SetEntityStopAllSignal.Dispatch(info);

            SharedPools.Default<EntityStopAllActionsInfo>().Free(ref info);
        }

        /// <summary>
        /// For buildings, the stealth state is updated and the visibility-changed event is raised
        /// first; OnBuildingVisibilityChanged here may then reset units' behaviors. The view signal
        /// goes out for every entity type.
        /// </summary>
        protected void SetVisibility(RuntimeBehavior runtimeBehavior, bool state)
        {
            var info = SharedPools.Default<EntityVisibilityInfo>().Allocate();
            var gameEntity = runtimeBehavior.GameEntity;

            if (gameEntity.Type == GameEntityType.Building)
            {
                EntityStealthService.SetVisible(gameEntity.ID, state);
                EntityVisibilityChangedSignal.Dispatch(gameEntity.ID, state);
            }

            info.GameEntity = gameEntity;
            info.Visible = state;
            SetEntityVisibleSignal.Dispatch(info);

            SharedPools.Default<EntityVisibilityInfo>().Free(ref info);
        }

        protected void SetAnimation(RuntimeBehavior runtimeBehavior, bool state)
        {
            // Picks one animation name at random from the transition's list. A null or empty
            // result sends nothing.
            var animation = runtimeBehavior.CurrentTransition.Animations.GetRandom();

            if (!animation.IsNullOrEmpty())
            {
                var info = SharedPools.Default<EntityAnimationInfo>().Allocate();
                info.AnimationName = animation;
                info.GameEntity = runtimeBehavior.GameEntity;
                info.State = state;
                SetEntityAnimationSignal.Dispatch(info);

                SharedPools.Default<EntityAnimationInfo>().Free(ref info);
            }
        }

        /// <summary>
        /// The entity faces its target on every entry. AttackIndex counts shots within a burst.
        /// Example with BurstShotCount 3: entries with index 0 and 1 wait BurstShotTimeGap and step
        /// to 1 and 2. The third entry resets to 0 and waits AttackCooldown. With a count of 1,
        /// every entry uses the full cooldown.
        /// </summary>
        protected void StartAttack(RuntimeBehavior runtimeBehavior)
        {
            LookAt(runtimeBehavior, runtimeBehavior.BattleTarget);
            var projectile = GameEntityService.GetProjectile(runtimeBehavior.GameEntity);

            if (runtimeBehavior.AttackIndex < projectile.BurstShotCount - 1)
            {
                SetCooldown(runtimeBehavior, projectile.BurstShotTimeGap);
                runtimeBehavior.AttackIndex++;
            }
            else
            {
                runtimeBehavior.AttackIndex = 0;
                SetCooldown(runtimeBehavior, projectile.AttackCooldown);
            }
        }

        protected void FinishAttack(RuntimeBehavior runtimeBehavior)
        {
            // A missing or dead target skips both the attack signal and the projectile; the burst
            // counter still moved on entry.
            if (runtimeBehavior.BattleTarget.IsEmpty ||
                !GameEntityService.IsEntityAlive(runtimeBehavior.BattleTarget))
            {
                return;
            }
            // The counter was already advanced on entry. In the 3-shot example, the exits see
            // index 1, 2, then 0, so the attack signal goes out with the last shot of each burst.
            // A projectile spawns on every exit.
            if (runtimeBehavior.AttackIndex == 0)
            {
                SetEntityAttackSignal.Dispatch(new EntitySetAttackInfo
                {
                    Attacker = runtimeBehavior.GameEntity,
                    Target = runtimeBehavior.BattleTarget
                });
            }

            var entity = SharedPools.Default<InteractionEntity>().Allocate();
            entity.Source = runtimeBehavior.GameEntity;
            entity.Target = runtimeBehavior.BattleTarget;
            SpawnProjectileSignal.Dispatch(entity);
            SharedPools.Default<InteractionEntity>().Free(ref entity);
        }

        /// <summary>
        /// A unit aims its projectile at its battle target, while a building spawns one with an
        /// empty target. A unit also raises UnitDetonatedSignal. The entity then kills itself
        /// through Die.
        /// </summary>
        protected void FinishDetonate(RuntimeBehavior runtimeBehavior)
        {
            var gameEntity = runtimeBehavior.GameEntity;
            var info = SharedPools.Default<InteractionEntity>().Allocate();
            info.Source = gameEntity;

            if (gameEntity.Type == GameEntityType.Unit)
            {
                info.Target = runtimeBehavior.BattleTarget;
            }
            else
            {
                info.Target = GameEntity.Empty;
            }

            SpawnProjectileSignal.Dispatch(info);
            SharedPools.Default<InteractionEntity>().Free(ref info);
            if (gameEntity.Type == GameEntityType.Unit)
            {
                UnitDetonatedSignal.Dispatch(gameEntity);
            }
            Die(runtimeBehavior);
        }

        /// <summary>
        /// The attack signal goes out on entry. The actual detonation waits for the projectile's
        /// AttackCooldown, after which ExitTransition calls FinishDetonate.
        /// </summary>
        private void StartDetonate(RuntimeBehavior runtimeBehavior)
        {
            var attackInfo = new EntitySetAttackInfo
            {
                Attacker = runtimeBehavior.GameEntity,
                Target = runtimeBehavior.BattleTarget
            };
            SetEntityAttackSignal.Dispatch(attackInfo);

            var projectile = GameEntityService.GetProjectile(runtimeBehavior.GameEntity);
            var cooldown = projectile.AttackCooldown;
            SetCooldown(runtimeBehavior, cooldown);
        }

        /// <summary>
        /// Deals damage equal to the current hitpoints instead of removing the entity directly, so
        /// death goes through whatever handles DamageEntitySignal. Example: 37 hitpoints gives a
        /// 37-damage hit.
        /// </summary>
        private void Die(RuntimeBehavior runtimeBehavior)
        {
            var damageAmount = EntityHealthService.GetHitpoints(runtimeBehavior.GameEntity);
            DamageEntitySignal.Dispatch(runtimeBehavior.GameEntity, damageAmount);
        }

        /// <summary>
        /// Cooldown is in seconds. Setting HasTimeExit makes StateNeedsExit wait for the end time,
        /// and a later call in the same entry replaces an earlier one.
        /// </summary>
        protected void SetCooldown(RuntimeBehavior runtimeBehavior, float cooldown)
        {
            runtimeBehavior.HasTimeExit = true;
            runtimeBehavior.CurrentActionStartTime = Now;
            runtimeBehavior.CurrentActionEndTime = Now.AddSeconds(cooldown);
        }

        /// <summary>
        /// One pooled request is reused for both passes of GetTargetResponses, and every field is
        /// overwritten on each call, so nothing from the first pass carries over into the request.
        /// </summary>
        protected void GetTargetRequest(GameEntity source, TargetRequest targetRequest,
            IFilter<TargetReponse> targetSelector)
        {
            var sourceCoordinate = GameEntityService.GetCoordinatePosition(source);
            targetRequest.Filter = targetSelector;
            targetRequest.LimitCount = 5;
            targetRequest.OffencePosition = sourceCoordinate;
            targetRequest.Sorting = TargetDescriptionComparer.Default;
            targetRequest.MovementMask = GameEntityService.GetMovementMask(source);
        }

        protected bool GetTargetResponses(GameEntity gameEntity, IList<TargetReponse> responses)
        {
            var targetWasFound = false;
            var targetRequest = SharedPools.Default<TargetRequest>().Allocate();
            // Pass 0 uses the favorite filter and pass 1 the acceptable filter, and the loop stops
            // at the first pass that finds a target. Units ask for building targets and buildings
            // ask for unit targets; any other entity type never finds one.
            for (int i = 0; i < 2; i++)
            {
                switch (i)
                {
                    case 0: GetTargetRequest(gameEntity, targetRequest, GetFavoriteTargetFilter(gameEntity)); break;
                    case 1: GetTargetRequest(gameEntity, targetRequest, GetAcceptableTargetFilter(gameEntity)); break;
                }
                switch (gameEntity.Type)
                {
                    case GameEntityType.Unit:
                        {
                            targetWasFound = AttackService.RequestBuildingTargets(targetRequest, responses);
                            break;
                        }
                    case GameEntityType.Building:
                        {
                            targetWasFound = AttackService.RequestUnitTargets(targetRequest, responses);
                            break;
                        }
                }
                if (targetWasFound) { break; }
            }
            SharedPools.Default<TargetRequest>().Free(ref targetRequest);
            return targetWasFound;
        }

        public void HighlightCoordinate(Coordinate coordinate, Color color)
        {
            var worldPosition = MapService.GetPosition(coordinate);
        }

        /// <summary>
        /// Starts from an empty target and float.MaxValue cost, which are what callers see on
        /// failure. The steps are: build an offence request, gather candidate targets, let
        /// AttackService pick a defence and a path, make the path begin at the attacker, and try to
        /// reshape the final approach. The path is appended to the caller's list rather than
        /// replacing it.
        /// </summary>
        protected bool GetTarget(RuntimeBehavior runtimeBehavior, List<Coordinate> path,
            out GameEntity target, out float cost)
        {
            target = GameEntity.Empty;
            cost = float.MaxValue;
            var offenceRequest = SharedPools.Default<OffenceRequest>().Allocate();
            var gameEntity = runtimeBehavior.GameEntity;
            GetOffenceRequest(gameEntity, offenceRequest);

            var entityType = this.GameEntityService.GetEntityType(gameEntity);

            var targetWasFound = GetTargetResponses(gameEntity, offenceRequest.TargetReponses);
            if (targetWasFound)
            {
                var offenceResponse = SharedPools.Default<OffenceResponse>().Allocate();
                ListExtensions.ClearOrNew(ref offenceResponse.Path);
                var requestOk = AttackService.RequestBuildingOffenceTarget(offenceRequest, offenceResponse);
                if (!requestOk)
                {
                    target = GameEntity.Empty;
                    return false;
                }

                // Ties the path to the attacker's real position. Example: path (0,0)->(4,0) with
                // the attacker at (3,0) gives 1 < 4, so the first point is replaced, giving
                // (3,0),(4,0). With the attacker at (-2,0), 6 >= 4, so it is prepended, giving
                // (-2,0),(0,0),(4,0).
                if (!offenceResponse.Path.IsNullOrEmpty() && offenceResponse.Path.Count >= 2)
                {
                    var start = offenceResponse.Path[0];
                    var next = offenceResponse.Path[1];
                    var distanceBetweenFirst = (next - start).Magnitude;
                    var distanceBetweenOffenderAndNext = (next - offenceRequest.OffencePosition).Magnitude;
                    var pathIsCloserThanOffenceToTarget = distanceBetweenOffenderAndNext < distanceBetweenFirst;
                    if (pathIsCloserThanOffenceToTarget)
                    {
                        offenceResponse.Path[0] = offenceRequest.OffencePosition;
                    }
                    else
                    {
                        offenceResponse.Path.Insert(0, offenceRequest.OffencePosition);
                    }
                }
                cost = offenceResponse.Cost;
                target = offenceResponse.Defence;

                path.AddRange(offenceResponse.Path);

                // Makes up to two attempts to end the path at a randomly rotated spot near the
                // target instead of its entrance point. The value passed to RotateByRadians lies
                // in [-0.5, 0.5], from a random angle in [-90, 90] divided by 180. The search runs
                // from the second-to-last point to the floored spot using the unit type's map
                // weights.
                if (!path.IsNullOrEmpty() && path.Count >= 2)
                {
                    var towerEntrancePoint = path[path.Count - 1];
                    var beforeTowerPoint = path[path.Count - 2];
                    var unitTypeMap = MapWeightController.UnitTypeMaps.FindByKey(entityType);
                    for (int i = 0; i < 2; i++)
                    {
                        var rotatedValue = Random.Range(-90f, 90f);
                        var rotatedCoordinate = Coordinate.RotateByRadians(
                            offenceResponse.PathfindingTarget,
                            towerEntrancePoint,
                            rotatedValue / 180f);
                        var movementMask = offenceRequest.MovementMask;
                        var walkables = GameEntityService.GetPathfindingMask(movementMask);
                        var searchParams = SharedPools.Default<PathfindingSearchParams>().Allocate();
                        searchParams.From = beforeTowerPoint;
                        searchParams.To = Coordinate.Floor(rotatedCoordinate);
                        searchParams.Costs = unitTypeMap.Weights;
                        searchParams.Walkables = walkables;
                        ListExtensions.ClearOrNew(ref searchParams.Path);
                        var searchSuccess = PathSeeker.Search(searchParams);
                        // The entrance point is swapped for the search nodes only when the search
                        // succeeded without redirection, and the final node is set to the exact
                        // unfloored spot. A redirected success still ends the loop, leaving the
                        // path as it was.
                        if (searchSuccess && !searchParams.Redirected)
                        {
                            path.RemoveAt(path.Count - 1);
                            for (int c = 0; c < searchParams.Path.Count; c++)
                            {
                                var node = searchParams.Path[c];
                                path.Add((Coordinate)node);
                            }
                            path[path.Count - 1] = rotatedCoordinate;
                        }
                        SharedPools.Default<PathfindingSearchParams>().Free(ref searchParams);
                        if (searchSuccess)
                        {
                            break;
                        }
                    }
                }
                // Choosing a wall as the defence is reported to the map weight controller.
                if (this.GameEntityService.GetEntityType(offenceResponse.Defence) == EntityType.Wall)
                {
                    MapWeightController.AttackBuilding(offenceResponse.Defence);
                }
                SharedPools.Default<OffenceResponse>().Free(ref offenceResponse);
            }
            // The response list is emptied before the request goes back to the pool, so the next
            // caller does not get old candidates.
            offenceRequest.TargetReponses.Clear();
            SharedPools.Default<OffenceRequest>().Free(ref offenceRequest);
            return targetWasFound;
        }

        /// <summary>
        /// Configures and returns the shared Default instance, so these service references and
        /// multipliers apply to every other user of that comparer as well.
        /// </summary>
        protected IComparer<OffenceResponse> GetRequestComparer(GameEntity gameEntity)
        {
            var distanceAndPathComparer = DistanceAndPathComparer.Default;
            distanceAndPathComparer.GameEntityService = GameEntityService;
            distanceAndPathComparer.HealthService = EntityHealthService;
            distanceAndPathComparer.DistanceScoreMultiplier = 1f;
            distanceAndPathComparer.HpScoreMultiplier = 0.02f;
            return distanceAndPathComparer;
        }

        protected IComparableValue<OffenceResponse> GetScoring(GameEntity gameEntity)
        {
            var costComparer = OffenceResponseCostComparer.Default;

            return costComparer;
        }

        /// <summary>
        /// Fills the pooled request from the entity's offence data, position and movement mask. Min
        /// and max range are copied only when the entity has a ranged effect.
        /// </summary>
        protected void GetOffenceRequest(GameEntity gameEntity, OffenceRequest offenceRequest)
        {
            var offenceData = GameEntityService.GetOffenceData(gameEntity);
            var offencePosition = GameEntityService.GetCoordinatePosition(gameEntity);
            offenceRequest.Offence = gameEntity;
            offenceRequest.OffencePosition = offencePosition;
            ListExtensions.ClearOrNew(ref offenceRequest.TargetReponses);
            offenceRequest.MovementMask = GameEntityService.GetMovementMask(gameEntity);
            offenceRequest.TargetRange = offenceData.Range;
            offenceRequest.RequestLimit = 3;
            offenceRequest.Scoring = GetScoring(gameEntity);
            var offenceRange = GameEntityService.GetRangedEffect(gameEntity);
            if (offenceRange != null)
            {
                offenceRequest.MinRange = offenceRange.RangeMin;
                offenceRequest.MaxRange = offenceRange.RangeMax;
            }
        }

        /// <summary>
        /// Units filter by target type alone, while buildings also filter by their range band; any
        /// other entity type gets a null filter.
        /// </summary>
        protected IFilter<TargetReponse> GetFavoriteTargetFilter(GameEntity gameEntity)
        {
            switch (gameEntity.Type)
            {
                case GameEntityType.Unit: return GetTypeFavoriteFilter(gameEntity);
                case GameEntityType.Building: return GetTypeAndDistanceFavoriteFilter(gameEntity);
                default: return null;
            }
        }

        protected IFilter<TargetReponse> GetAcceptableTargetFilter(GameEntity gameEntity)
        {
            switch (gameEntity.Type)
            {
                case GameEntityType.Unit: return GetTypeAcceptableFilter(gameEntity);
                case GameEntityType.Building: return GetTypeAndDistanceAcceptableFilter(gameEntity);
                default: return null;
            }
        }

        protected IFilter<TargetReponse> GetTypeFavoriteFilter(GameEntity gameEntity)
        {
            var offenceData = GameEntityService.GetOffenceData(gameEntity);
            var typeTargetSelector = FavoriteTypeTargetSelector.Default;
            // The favorite type keeps the altitude flags the entity may target and replaces every
            // other TargetType flag with PreferredTarget. Only preferred kinds at reachable
            // altitudes pass the first search pass.
            typeTargetSelector.TargetType = offenceData.PreferredTarget | (offenceData.TargetType & TargetType.AnyAltitude);
            return typeTargetSelector;
        }

        protected IFilter<TargetReponse> GetTypeAcceptableFilter(GameEntity gameEntity)
        {
            var offenceData = GameEntityService.GetOffenceData(gameEntity);

            var typeTargetSelector = TypeTargetSelector.Default;
            // The acceptable pass allows every type in TargetType, which makes it the fallback
            // when no favorite is found.
            typeTargetSelector.TargetType = offenceData.TargetType;
            return typeTargetSelector;
        }

        protected IFilter<TargetReponse> GetTypeAndDistanceFavoriteFilter(GameEntity gameEntity)
        {
            var offenceData = GameEntityService.GetOffenceData(gameEntity);
            var rangeEffect = GameEntityService.GetRangedEffect(gameEntity);
            // Same favorite type mask as for units, with candidates also limited to the entity's
            // ranged-effect distance band.
            var distanceAndTypeCheck = FavoriteDistanceAndTypeTargetSelector.Default;
            distanceAndTypeCheck.MaxDistance = rangeEffect.RangeMax;
            distanceAndTypeCheck.MinDistance = rangeEffect.RangeMin;
            distanceAndTypeCheck.TargetType = offenceData.PreferredTarget | (offenceData.TargetType & TargetType.AnyAltitude);
            return distanceAndTypeCheck;
        }

        protected IFilter<TargetReponse> GetTypeAndDistanceAcceptableFilter(GameEntity gameEntity)
        {
            var offenceData = GameEntityService.GetOffenceData(gameEntity);
            var rangeEffect = GameEntityService.GetRangedEffect(gameEntity);
            // The fallback for buildings is any allowed target type within the same distance band.
            var distanceAndTypeCheck = DistanceAndTypeTargetSelector.Default;
            distanceAndTypeCheck.MaxDistance = rangeEffect.RangeMax;
            distanceAndTypeCheck.MinDistance = rangeEffect.RangeMin;
            distanceAndTypeCheck.TargetType = offenceData.TargetType;
            return distanceAndTypeCheck;
        }
    }
}
