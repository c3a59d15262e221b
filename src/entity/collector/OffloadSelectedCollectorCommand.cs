/*
 * Offloads the currently selected entity when it is a collector, by dispatching the
 * single-collector offload signal with its ID. With no selection, or with a non-collector
 * selected, nothing happens.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.collector
{
    public class OffloadSelectedCollectorCommand : Command
    {
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntityService EntityService{ get; set; }

        [Inject]
        public CollectorSetModel CollectorSetModel { get; set; }

        [Inject]
        public OffloadCollectorSignal OffloadCollectorSignal { get; set; }

        public override void Execute()
        {
            // The selection check comes first, so the selected ID is only read when something is
            // selected.
            if (this.EntityService.IsAnySelected() && this.CollectorSetModel.Instances.ContainsKey(this.EntityService.GetSelectedEntityID()))
            {
                this.OffloadCollectorSignal.Dispatch(this.EntityService.GetSelectedEntityID());
            }
        }
    }
}
