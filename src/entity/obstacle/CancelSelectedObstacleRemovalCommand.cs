/*
 * Cancels removal of the selected obstacle. It refunds the configured amount in the obstacle's
 * removal currency, then announces the cancel for the injected entity ID. The obstacle config is
 * looked up by the selected entity's type. If no config exists, nothing is refunded or announced.
 */
using jalnemex.core.persistance;
using jalnemex.strategy.currency;
using jalnemex.strategy.purchases.controller;
using jalnemex.strategy.services;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.obstacle
{
    public class CancelSelectedObstacleRemovalCommand : Command
    {
        [Inject]
        public int EntityID { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }
        
        [Inject]
        public RefundPurchaseSignal RefundPurchaseSignal { get; set; }
        
        [Inject]
        public ObstacleRemovalCanceledSignal ObstacleRemovalCanceledSignal { get; set; }
        
        
        [Inject]
        public ContractService ContractService { get; set; }
        
        
        [Inject]
        public GameConfigs GameConfigs { get; set; }
        
        
        public override void Execute()
        {
            // The refund uses the selected instance's type, while the cancel signal uses the
            // injected EntityID, so both must refer to the same obstacle.
            var entityModel = EntityService.GetSelectedInstance();
            var entityType = entityModel.Type;

            
            var entry = GameConfigs.Get<ObstacleImmutableModel>(entityType);
            if (entry == null)
            {
                return;
            }
            
            var refundAmount = entry.RefundedAmount;
            CurrencyType currencyType = entry.RemovalCurrencyType;


            // RefundedAmount comes straight from config and is independent of the removal price.
            Refund refund = new Refund(currencyType, refundAmount);
            RefundPurchaseSignal.Dispatch(refund);
            
            ObstacleRemovalCanceledSignal.Dispatch(EntityID);
        }
    }
}
