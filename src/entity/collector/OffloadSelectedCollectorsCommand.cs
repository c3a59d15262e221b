/*
 * Starts a collect-all from the selected entity. If it is a collector, its ID and currency are
 * sent on the signal that offloads every collector of that currency; otherwise nothing happens.
 */
using jalnemex.strategy.entity;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.collector
{
    public class OffloadSelectedCollectorsCommand : Command
    {
        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public CollectorSetModel collectorSetModel { get; set; }

        [Inject]
        public OffloadCollectorsSignal offloadCollectorsSignal { get; set; }

        public override void Execute()
        {
            if (this.EntityService.IsAnySelected())
            {
                int selectedId = this.EntityService.GetSelectedEntityID();
                // A non-collector maps to null, which skips the dispatch.
                CollectorMutableModel selectedCollector = collectorSetModel.IsACollector(selectedId) ? collectorSetModel.GetCollectorModel(selectedId) : null;
                if (selectedCollector != null)
                {
                    offloadCollectorsSignal.Dispatch(selectedId, selectedCollector.CurrencyType);
                }
            }
        }
    }
}
