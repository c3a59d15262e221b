/*
 * Collects from a chosen collector and then from every other collector of the same currency. Each
 * offload is sent as a separate per-collector signal, and only for entities that are idle or
 * boosting. The chosen ID is skipped in the loop so that it is not sent twice. Telemetry records
 * one collection event per call, whether or not anything was sent.
 */
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.telemetry;
using strange.extensions.command.impl;
using System.Collections.Generic;

namespace jalnemex.strategy.entity.collector
{
    public class OffloadCollectorsCommand : Command
    {
        [Inject]
        public CollectorSetModel CollectorSetModel { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public int EntityID { get; set; }

        [Inject]
        public CurrencyType CurrencyType { get; set; }

        [Inject]
        public OffloadCollectorSignal OffloadCollectorSignal { get; set; }

        [Inject]
        public Telemetry Telemetry { get; set; }

        public override void Execute()
        {
            CollectorMutableModel collectorModel;
            EntityMutableModel entityModel = this.EntitySetModel.GetEntityModelByID(EntityID);
            if (entityModel.EntityState == EntityStateType.Idle || entityModel.EntityState == EntityStateType.Boosting)
            {
                this.OffloadCollectorSignal.Dispatch(EntityID);
            }

            foreach (KeyValuePair<int, CollectorMutableModel> pair in this.CollectorSetModel.Instances)
            {
                collectorModel = pair.Value;
                entityModel = this.EntitySetModel.GetEntityModelByID(collectorModel.ID);
                // Matching currency, not entity type, decides which collectors join in; for
                // example, choosing a gold collector includes every gold collector.
                if (collectorModel.CurrencyType == CurrencyType && collectorModel.ID != EntityID)
                {
                    if (entityModel.EntityState == EntityStateType.Idle || entityModel.EntityState == EntityStateType.Boosting)
                    {
                        this.OffloadCollectorSignal.Dispatch(collectorModel.ID);
                    }
                }
            }
            Telemetry.EventResourcesCollected(CurrencyType);
        }
    }
}
