/*
 * Aborts an in-progress placement of the selected entity. It resets the purchase, wall and
 * selection flags, removes the placed entity, discards buffered model changes and reports the
 * cancelled ID.
 */
using jalnemex.strategy.entity;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
	public class CancelEntityPurchaseCommand : strange.extensions.command.impl.Command
	{
		[Inject]
		public PurchaseModel PurchaseModel { get; set; }

		[Inject]
		public EntitySetModel EntitySetModel { get; set; }

		[Inject]
		public EntityService EntityService { get; set; }

		[Inject]
		public RemoveEntitySignal RemoveEntitySignal { get; set; }

		[Inject]
		public DiscardEntityModelBuffersSignal DiscardEntityModelBuffersSignal { get; set; }

		[Inject]
		public EntityPurchaseCanceledSignal EntityPurchaseCanceledSignal { get; set; }

		public override void Execute()
		{
			// With nothing selected there is nothing to cancel and no flag changes.
			if (EntityService.IsAnySelected())
			{
				Debug.Log("CancelEntityPurchaseCommand");
				PurchaseModel.Purchasing = false;
				PurchaseModel.BuildingWalls = false;
				EntitySetModel.EntitySelectionEnabled = true;
				EntitySetModel.EntityDeselectionEnabled = true;
				// The ID is read before removal so the cancelled signal can still report it.
				int selectedEntityID = EntityService.GetSelectedEntityID();
				RemoveEntitySignal.Dispatch(selectedEntityID);
				DiscardEntityModelBuffersSignal.Dispatch();
				EntityPurchaseCanceledSignal.Dispatch(selectedEntityID);
			}
		}
	}
}
