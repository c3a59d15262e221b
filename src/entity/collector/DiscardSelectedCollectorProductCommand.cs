/*
 * Forwards a discard request for the selected entity, but only when something is selected and that
 * entity has a collector instance; DiscardCollectorProductSignal carries the ID onward.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.collector
{
	public class DiscardSelectedCollectorProductCommand : Command
	{
		[Inject]
		public EntitySetModel EntitySetModel { get; set; }

		[Inject]
		public EntityService EntityService { get; set; }

		[Inject]
		public CollectorSetModel CollectorSetModel { get; set; }

		[Inject]
		public DiscardCollectorProductSignal DiscardCollectorProductSignal { get; set; }

		public override void Execute()
		{
			if (this.EntityService.IsAnySelected() && this.CollectorSetModel.Instances.ContainsKey(this.EntityService.GetSelectedEntityID()))
			{
				this.DiscardCollectorProductSignal.Dispatch(this.EntityService.GetSelectedEntityID());
			}
		}
	}
}
