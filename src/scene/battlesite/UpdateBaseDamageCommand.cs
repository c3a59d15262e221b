/*
 * Walks every entity instance and counts those whose type is in BattleModel.DamageBuildings, and
 * how many of them are no longer alive. It stores the destroyed share in BattleModel and
 * dispatches it only when the share changed.
 */
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.health;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.battlesite
{
    /// <summary>
    /// Recounts the destroyed fraction of the base's damage buildings (BattleModel.DamageBuildings)
    /// and announces it when it changed.
    /// </summary>
    public class UpdateBaseDamageCommand : Command
    {
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntityHealthService EntityHealthService { get; set; }

        [Inject]
        public BattleModel BattleModel { get; set; }

        [Inject]
        public DestroyedBuildingPercentageChangedSignal DestroyedBuildingPercentageChangedSignal { get; set; }

        public override void Execute()
        {
            // Both counters start at zero on each run, so the share is recounted from the current
            // health of every entity rather than updated step by step.
            var total = 0;
            var destroyed = 0;
            foreach (var pair in EntitySetModel.EntityInstances)
            {
                if (!BattleModel.DamageBuildings.Contains(pair.Value.Type))
                {
                    continue;
                }

                total++;
                // A building GameEntity is made from the instance key so that EntityHealthService
                // can look up that building's health.
                if (!EntityHealthService.IsAlive(GameEntity.Building(pair.Key)))
                {
                    destroyed++;
                }
            }

            // A base with no damage buildings gives 0 instead of dividing by zero. For example, 3
            // destroyed of 12 gives 3 / 12f = 0.25.
            var percentage = total == 0 ? 0f : destroyed / (float)total;
            // Exact float comparison: a run with no new losses leaves the stored share unchanged
            // and dispatches nothing.
            if (percentage != BattleModel.DestroyedBuildingPercentage)
            {
                BattleModel.DestroyedBuildingPercentage = percentage;
                DestroyedBuildingPercentageChangedSignal.Dispatch(percentage);
            }
        }
    }
}
