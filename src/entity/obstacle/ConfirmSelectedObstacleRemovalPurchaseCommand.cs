/*
 * Starts paying for removal of the selected obstacle. It reads the removal price and currency from
 * the obstacle config for the selected entity's type and hands a Purchase to the
 * PurchaseController. The Purchase carries ObstacleRemovalPurchaseConfirmedSignal and the entity
 * type. If no config exists for the type, no purchase is made.
 */
using jalnemex.core.persistance;
using jalnemex.strategy.currency;
using jalnemex.strategy.purchases.controller;
using jalnemex.strategy.services;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.obstacle
{
    public class ConfirmSelectedObstacleRemovalPurchaseCommand : Command
    {
        [Inject]
        public EntityService EntityService { get; set; }
        

        [Inject]
        public PurchaseController PurchaseController { get; set; }
        
        
        [Inject]
        public ObstacleRemovalPurchaseConfirmedSignal ObstacleRemovalPurchaseConfirmedSignal { get; set; }
        
        
        [Inject]
        public GameConfigs GameConfigs { get; set; }
        
        
        
        public override void Execute()
        {
            // GetSelectedInstance is dereferenced at once, so an obstacle must be selected before
            // this runs.
            var entityType = EntityService.GetSelectedInstance().Type;

            
            var entry = GameConfigs.Get<ObstacleImmutableModel>(entityType);
            

            if (entry == null)
            {
                return;
            }
            
            var price = entry.RemovalPrice;
            CurrencyType currencyType = entry.RemovalCurrencyType;

            Purchase purchase = new Purchase(currencyType,
                price,
                ObstacleRemovalPurchaseConfirmedSignal,
                entityType);

            PurchaseController.Purchase(purchase);
        }
    }
}
