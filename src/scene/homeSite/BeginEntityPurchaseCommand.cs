/*
 * Starts placing a new entity of the injected type if the player is still under the allowed count
 * for it. The limit is the cumulative allowance up to the current Headquarters level. Any purchase
 * already in progress is cancelled first, then the purchase flag is set and an entity is added.
 */
using jalnemex.core.collections;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.count;
using jalnemex.strategy.scene.homesite;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
	public class BeginEntityPurchaseCommand : strange.extensions.command.impl.Command
	{
		[Inject]
		public PurchaseModel PurchaseModel { get; set; }

		[Inject]
		public EntitySetModel EntitySetModel { get; set; }

		[Inject]
		public EntityCountService EntityCountService { get; set; }

		[Inject]
		public EntityType EntityType { get; set; }

		[Inject]
		public CancelEntityPurchaseSignal CancelEntityPurchaseSignal { get; set; }

		[Inject]
		public AddEntitySignal AddEntitySignal { get; set; }

		public override void Execute()
		{
			int entityInstanceCount = EntitySetModel.GetEntityInstanceCount(EntityType);
			BuildingCountConfigEntry entityCountDescription = EntityCountService.GetEntityCountDescription(EntityType);
			int entityInstanceLevel = EntitySetModel.GetEntityInstanceLevel(EntityType.Headquarters);
			// A type without a count entry gets a limit of 0, so it can never be bought here.
			int allowedCount = ((entityCountDescription != null) ? entityCountDescription.Counts.GetCummulativeUpTo(entityInstanceLevel) : 0);
			if (entityInstanceCount < allowedCount)
			{
				// Only one purchase can be pending, so the earlier placement is cancelled before a
				// new one starts.
				if (PurchaseModel.Purchasing)
				{
					CancelEntityPurchaseSignal.Dispatch();
				}
				PurchaseModel.Purchasing = true;
				AddEntitySignal.Dispatch(EntityType);
			}
			else
			{
				// At the limit, wall-building mode is switched off so no further walls are
				// started.
				PurchaseModel.BuildingWalls = false;
			}
		}
	}
}
