/*
 * Drops boost records that have run out, checking every entity. Entities without a record or
 * without a boost config are skipped. A record is removed when the entity's collector was last
 * collected after the boost end, or when the current local time is past that end. Only the record
 * is removed; no state change is dispatched here.
 */
using jalnemex.strategy.entity.collector;
using System;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.boost
{
    public class RemoveExpiredBoostsFromAllEntitiesCommand : Command
    {
        [Inject] public EntitySetModel EntitySetModel { get; set; }
        [Inject] public CollectorService CollectorService { get; set; }
        [Inject] public BoostService BoostService { get; set; }

        public override void Execute()
        {
            foreach (var entityInstance in EntitySetModel.EntityInstances) {
                EntityMutableModel entity = entityInstance.Value;
                // When collector is null, only the time check applies.
                CollectorMutableModel collector = CollectorService.GetCollectorModel(entity.ID);                
                PlayerProductionBoost playerProduction = BoostService.GetByBuilding(entity.ID);
                if (playerProduction == null)
                {
                    continue;
                }
                var boostDescription = BoostService.GetEntityBoostDescription(entity.Type);
                if (boostDescription == null)
                {
                    continue;
                }
                float time = boostDescription.TimeDuration;

                DateTime boostEnd = playerProduction.GetBoostEndTime(time);

                if (collector != null && collector.CollectionTimestamp > boostEnd)
                {
                    BoostService.RemoveEntityBoost(playerProduction);
                }
                else if (DateTime.Now > boostEnd)
                {
                    BoostService.RemoveEntityBoost(playerProduction);
                }
            }
        }
    }
    public class RemoveExpiredBoostsFromAllEntitiesSignal : Signal { }
}
