/*
 * Refunds an army unit purchase for the injected EntityID. It looks up the unit's type data, then
 * the price table for its entity type, then the price at the unit's level. It dispatches a Refund
 * in that price's currency with the amount reduced by CostService. If either lookup returns null,
 * nothing is dispatched.
 */
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using strange.extensions.command.impl;

namespace jalnemex.strategy.purchases.controller
{
	//----------------------------------------------------------------------
	// Entity purchase refund request command.
	//----------------------------------------------------------------------
	public class ArmyUnitPurchaseRefundRequestCommand : Command
	{
		[Inject] public int EntityID { get; set; }
		[Inject] public RefundPurchaseSignal RefundPurchaseSignal { get; set; }
		[Inject] public CostService CostService { get; set; }
		[Inject] public ICrudRepository<UnitTypeData> UnitTypeDatas { get; set; }
		[Inject] public IComponentRepository<UnitPriceData, EntityType> UnitPriceDatas { get; set; }

		public override void Execute()
		{
			var unitTypeData = UnitTypeDatas.GetByID(EntityID);
			
			if (unitTypeData != null)
			{
				var entityType = unitTypeData.EntityType;
				var unitPriceData = UnitPriceDatas.GetByOwner(entityType);

				if (unitPriceData != null)
				{
					var price = unitPriceData.GetPrice(unitTypeData.Level);
					// The refund uses the reduced training cost rather than the raw table amount.
					var refund = new Refund(price.Type, CostService.GetReducedArmyTrainingCost(price.Amount));

					RefundPurchaseSignal.Dispatch(refund);
				}
			}
		}
	}
}
