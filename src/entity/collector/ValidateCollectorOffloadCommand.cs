/*
 * Checks whether a collector may be offloaded. If every storage for its currency is full, it
 * raises a storage-full alert naming the currency and marks the command as failed. It also fails
 * while the entity is building or upgrading.
 */
using jalnemex.strategy.alerts;
using jalnemex.strategy.entity.storage;
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.collector
{
    public class ValidateCollectorOffloadCommand : Command
    {
        [Inject]
        public int CollectorID { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public CollectorSetModel CollectorSetModel { get; set; }

        [Inject]
        public StorageSetModel StorageSetModel { get; set; }

        [Inject]
        public ConstructAlertMessageSignal ConstructAlertMessageSignal { get; set; }

        public override void Execute()
        {
            CollectorMutableModel currentCollectorModel = null;

            // A non-collector ID skips the storage check but still reaches the state check.
            if (this.CollectorSetModel.IsACollector(CollectorID))
            {
                currentCollectorModel = this.CollectorSetModel.GetCollectorModel(CollectorID);
            }

            if (currentCollectorModel != null && StorageSetModel.IsAllCurrencyStorageFull(currentCollectorModel.CurrencyType, this.EntitySetModel.EntityInstances))
            {
                // The currency goes into the alert's argument list for use in the message text.
                ConstructAlertMessageSignal.Dispatch(AlertMessageType.StorageFull, new List<object> { currentCollectorModel.CurrencyType });
                Fail();
            }

            EntityMutableModel collectorEntityModel = this.EntitySetModel.GetEntityModelByID(CollectorID);
            if (collectorEntityModel.EntityState == EntityStateType.Building || collectorEntityModel.EntityState == EntityStateType.Upgrading)
			{
                Fail();
            }
        }
    }
}
