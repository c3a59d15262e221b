/*
 * Edit-scene entity controller that marks a purchase as in progress whenever a new entity is
 * added. Any purchase already running is cancelled first, so only one is active.
 */
using entity.controller;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.homesite;

namespace scene.editDefaultLayout.controller
{
	public class EntityController : entity.controller.EntityController
	{
		[Inject]
		public PurchaseModel PurchaseModel { get; set; }

		[Inject]
		public AddEntitySignal AddEntitySignalEdit { get; set; }

		[Inject]
		public CancelEntityPurchaseSignal CancelEntityPurchaseSignal { get; set; }

		protected override void AddNew(EntityType entityType)
		{
			if (PurchaseModel.Purchasing) {
				CancelEntityPurchaseSignal.Dispatch();
			}

			// The flag is set before the base call, so the base logic sees Purchasing as true.
			PurchaseModel.Purchasing = true;
			base.AddNew(entityType);
		}
	}
}
