/*
 * Visits every entity whose type is in EntityService.DefenceTypes and sorts it into one of four
 * behaviour categories by its entity type. For each entity it builds a RuntimeBehavior that points
 * at the building, records whether the building is visible, pushes the chosen behaviour and adds
 * the result to RuntimeBehaviors. Each behaviour is created once per run, so every building in a
 * category shares that one behaviour instance.
 */
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.stealth;
using strange.extensions.command.impl;

namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Gives each defence of the battle base its behaviour: towers attack what comes in range, the
    /// hidden tesla tower reveals itself to attack, traps reveal themselves and detonate, and the
    /// tesla cloud reveals itself and attacks. Hidden defences start invisible.
    /// </summary>
    public class LoadBuildingBehaviorsCommand : Command
    {
        [Inject]
        public IComponentRepository<RuntimeBehavior, GameEntity> RuntimeBehaviors { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public EntityStealthService EntityStealthService { get; set; }

        public override void Execute()
        {
            // These four instances are reused for every building of their category, not created
            // per building.
            var towerBehavior = new DefenceTowerAgressiveBehavior();
            var hiddenTowerBehavior = new HiddenDefenceTowerBehavior();
            var trapBehavior = new TrapBehavior();
            var mineBehavior = new SeekMineBehavior();

            // Borrowed from the pool and returned after the loop, so the list must not be kept or
            // used after Free.
            var entityIDs = ListPool<int>.Allocate();
            EntityService.GetEntityIDsOfType(EntityService.DefenceTypes, entityIDs);
            for (int i = 0; i < entityIDs.Count; i++)
            {
                var entityID = entityIDs[i];
                BehaviorBase behavior;
                // Any defence type that is not listed in the cases below falls to the default
                // branch and gets the aggressive tower behaviour.
                switch (EntityService.GetType(entityID))
                {
                    case EntityType.TeslaTower:
                        behavior = hiddenTowerBehavior;
                        break;
                    case EntityType.OilTrap:
                    case EntityType.GraveTrap:
                    case EntityType.NapalmTrap:
                    case EntityType.SparkCloud:
                        behavior = trapBehavior;
                        break;
                    case EntityType.TeslaCloud:
                        behavior = mineBehavior;
                        break;
                    default:
                        behavior = towerBehavior;
                        break;
                }

                var runtime = new RuntimeBehavior();
                runtime.GameEntity = GameEntity.Building(entityID);
                // Read from the stealth service once, at load time; this command never updates it
                // later.
                runtime.Visible = EntityStealthService.IsVisible(entityID);
                runtime.PushBehavior(behavior);
                RuntimeBehaviors.Add(runtime);
            }
            ListPool<int>.Free(ref entityIDs);
        }
    }
}
