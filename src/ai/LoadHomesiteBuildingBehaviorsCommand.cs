/*
 * Gives a RuntimeBehavior to every building whose type is in TowerTypes, and all of them share one
 * peaceful behaviour instance. Types that are not in the set get no runtime behaviour from this
 * command, and that includes the traps and tesla types the battle loader handles.
 */
using System.Collections.Generic;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using strange.extensions.command.impl;

namespace jalnemex.strategy.ai
{
    /// <summary>
    /// At home the towers have nothing to attack: each one turns idly to a random rotation.
    /// </summary>
    public class LoadHomesiteBuildingBehaviorsCommand : Command
    {
        /// <summary>
        /// These are the only types this command handles; a tower type left out of this set has no
        /// behaviour at home.
        /// </summary>
        public static readonly HashSet<EntityType> TowerTypes = new HashSet<EntityType>()
        {
            EntityType.Turret,
            EntityType.SniperTower,
            EntityType.MineLauncher,
            EntityType.AirDefence,
            EntityType.FlameThrower,
            EntityType.RocketLauncher
        };

        [Inject]
        public IComponentRepository<RuntimeBehavior, GameEntity> RuntimeBehaviors { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        public override void Execute()
        {
            var behavior = new DefenceTowerPeacefulBehavior();
            var entityIDs = ListPool<int>.Allocate();
            EntityService.GetEntityIDsOfType(TowerTypes, entityIDs);
            for (int i = 0; i < entityIDs.Count; i++)
            {
                var runtime = new RuntimeBehavior();
                runtime.GameEntity = GameEntity.Building(entityIDs[i]);
                // Always visible at home; no stealth check is made here.
                runtime.Visible = true;
                runtime.PushBehavior(behavior);
                RuntimeBehaviors.Add(runtime);
            }
            ListPool<int>.Free(ref entityIDs);
        }
    }
}
