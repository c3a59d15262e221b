/*
 * Clears a collector's product. For a known ID, Amount always becomes 0. A collector that is not
 * already Empty also gets its collection time reset to now and its produced amount zeroed, is
 * moved to Empty through the transition signal, and is then saved. Unknown IDs are ignored, and an
 * already empty collector triggers no transition or save.
 */
using System;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.collector
{
    public class DiscardCollectorProductCommand : Command
    {
		[Inject]
		public CollectorSetModel CollectorSetModel { get; set; }

		[Inject]
		public int EntityID { get; set; }

		[Inject]
		public ExecuteCollectorStateTransitionSignal ExecuteCollectorStateTransitionSignal { get; set; }
		
		[Inject]
		public SaveCollectorSetModelSignal SaveCollectorSetModelSignal { get; set; }

		public override void Execute()
		{
			if(this.CollectorSetModel.Instances.ContainsKey(EntityID))
			{
				CollectorMutableModel collector = this.CollectorSetModel.GetCollectorModel(EntityID);
				collector.Amount = 0;

				if (collector.StateType != CollectorStateType.Empty)
				{
					collector.CollectionTimestamp = DateTime.Now;
					collector.ProducedAmount = 0;

					ExecuteCollectorStateTransitionSignal.Dispatch(collector.ID, CollectorCommandType.ToEmpty);

					SaveCollectorSetModelSignal.Dispatch();
				}
			}
		}
    }
}
