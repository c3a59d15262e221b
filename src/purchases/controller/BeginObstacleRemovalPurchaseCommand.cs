/*
 * Relays an obstacle removal purchase for one EntityType. Confirmed sends the type on the signal
 * held in ObstacleRemovalPuchaseConfirmedSignal, and BeginSpecialCurrencyPurchase sends it to
 * start the special-currency path.
 */
using jalnemex.strategy.entity;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginObstacleRemovalPurchaseCommand : BeginPurchaseCommand
    {
        [Inject]
        public EntityType EntityType { get; set; }

        [Inject]
        public ObstacleRemovalPurchaseConfirmedSignal ObstacleRemovalPuchaseConfirmedSignal { get; set; }

        [Inject]
        public BeginObstacleRemovalSpecialCurrencyPurchaseSignal BeginObstacleRemovalSpecialCurrencyPurchaseSignal { get; set; }

        public override void Confirmed()
        {
            ObstacleRemovalPuchaseConfirmedSignal.Dispatch(EntityType);
        }
            public override void BeginSpecialCurrencyPurchase()
        {
            BeginObstacleRemovalSpecialCurrencyPurchaseSignal.Dispatch(EntityType);
        }
    }
}
