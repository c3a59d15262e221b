/*
 * Builds the AI behavior for the unit with the injected ID. It resolves the unit's EntityType
 * through its runtime and static data, then chooses a BehaviorBase from BehaviorSetups by type
 * and, for troops, by UnitType. The chosen setup is pushed onto a new RuntimeBehavior owned by
 * GameEntity.Unit(ID), which may be moved to a starting transition and is then stored in
 * RuntimeBehaviors. Entity types outside the switch get no setup, and the command fails. The setup
 * IDs 1, 2, 3, 4 and 9 are fixed keys into BehaviorSetups.
 */
namespace jalnemex.strategy.army.controller
{
    using System;
    using jalnemex.core.repositories;
    using ai;
    using strange.extensions.command.impl;
    using strategy.core;
    using strategy.entity;
    using UnityEngine;

    public class UnitCreateBehavior : Command
    {
        [Inject]
        public int ID { get; set; }

        [Inject]
        public IComponentRepository<RuntimeBehavior, GameEntity> RuntimeBehaviors { get; set; }

        [Inject]
        public IReadOnlyRepository<BehaviorBase> BehaviorSetups { get; set; }

        [Inject]
        public ICrudRepository<UnitRuntimeData> UnitMutableModels { get; set; }

        [Inject]
        public IReadOnlyRepository<UnitData> UnitDatas { get; set; }


        /// <summary>
        /// Follows the runtime record's EntityId into UnitDatas to find the unit's EntityType; the
        /// lookup uses the injected ID.
        /// </summary>
        protected EntityType GetEntityTypeByMutableID(int id)
        {
            var unitRuntimeData = UnitMutableModels.GetByID(ID);

            var unitImmutableData = UnitDatas.GetByID(unitRuntimeData.EntityId);

            return unitImmutableData.Type;
        }

        public override void Execute()
        {
            var model = UnitMutableModels.GetByID(ID);
            var runtime = new RuntimeBehavior();

            var entityType = GetEntityTypeByMutableID(ID);

            BehaviorBase setup = null;

            // Troop types share GetTroopSetup, while Villager and BuilderUnit get fixed setups.
            // Every other type leaves setup null.
            switch (entityType)
            {
                case EntityType.Gunner:
                case EntityType.Sniper:
                case EntityType.Goliath:
                case EntityType.Thief:
                case EntityType.Bomber:
                case EntityType.FlameThrowerUnit:
                case EntityType.RocketLauncherUnit:
                case EntityType.Aviator:
                case EntityType.AirBomber:
                    setup = GetTroopSetup(model);
                    break;
                case EntityType.Villager:
                    setup = GetHomebaseWanderingSetup();
                    break;
                case EntityType.BuilderUnit:
                    setup = GetBuilderSetup();
                    break;
            }


            // The command fails before anything is stored, so no behavior without a setup reaches
            // RuntimeBehaviors.
            if (setup == null)
            {
                Fail();
                return;
            }

            // The owner is set and the setup pushed before InitializeBehavior runs, because
            // InitializeBehavior reads runtimeBehavior.Behavior to find the starting transition.
            runtime.GameEntity = GameEntity.Unit(ID);
            runtime.PushBehavior(setup);
            InitializeBehavior(runtime);

            RuntimeBehaviors.Add(runtime);
        }

        /// <summary>
        /// For AgressiveAttack and PeacefulJustCreatedInHomeBase, the runtime starts at the first
        /// transition named "JUST_CREATED" in the pushed behavior. All other UnitType values keep
        /// the behavior's default start.
        /// </summary>
        private void InitializeBehavior(RuntimeBehavior runtimeBehavior)
        {
            var mutableData = UnitMutableModels.GetByID(ID);

            switch (mutableData.UnitType)
            {
                case UnitType.None:
                case UnitType.PeacefulAtHome:
                case UnitType.AgressiveAtHome:
                    break;
                case UnitType.AgressiveAttack:
                case UnitType.PeacefulJustCreatedInHomeBase:
                    // The cast relies on Behavior being the BehaviorBase pushed in Execute.
                    var behaviorb = (BehaviorBase)runtimeBehavior.Behavior;
                    var transitionb = behaviorb.GetFirstByName("JUST_CREATED");
                    runtimeBehavior.CurrentTransition = transitionb;
                    break;
                case UnitType.PeacefulJustCreatedInBattlebase:
                    break;
            }


        }

        protected BehaviorBase GetHomebaseWanderingSetup()
        {
            return BehaviorSetups.GetByID(1);
        }

        protected BehaviorBase GetBuilderSetup()
        {
            return BehaviorSetups.GetByID(3);
        }

        /// <summary>
        /// Chooses a troop setup by UnitType. None, both AtHome values and
        /// PeacefulJustCreatedInHomeBase give 2. AgressiveAttack gives 9 for a Bomber and 4 for any
        /// other troop. For example, a Sniper with AgressiveAttack gets setup 4 and then starts at
        /// JUST_CREATED.
        /// </summary>
        protected BehaviorBase GetTroopSetup(UnitRuntimeData runtimeData)
        {
            var immutableData = UnitDatas.GetByID(runtimeData.EntityId);

            switch (runtimeData.UnitType)
            {
                case UnitType.None:
                case UnitType.PeacefulAtHome:
                case UnitType.AgressiveAtHome:
                case UnitType.PeacefulJustCreatedInHomeBase:
                    return BehaviorSetups.GetByID(2);
                case UnitType.AgressiveAttack:
                    if (immutableData.Type == EntityType.Bomber)
                        return BehaviorSetups.GetByID(9);
                    return BehaviorSetups.GetByID(4);
                default:
                    // Any other UnitType, including PeacefulJustCreatedInBattlebase, throws out of
                    // Execute instead of failing the command.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
