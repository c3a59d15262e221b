/*
 * Special-currency side of obstacle removal. After confirmation it sends the injected EntityType
 * on the same confirmed signal the regular command uses.
 */
using jalnemex.strategy.entity;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginObstacleRemovalSpecialCurrencyPurchaseCommand : BeginSpecialCurrencyPurchaseCommand
    {
        [Inject]
        public EntityType EntityType { get; set; }

        [Inject]
        public ObstacleRemovalPurchaseConfirmedSignal ObstacleRemovalPuchaseConfirmedSignal { get; set; }

        public override void Confirmed()
        {
            ObstacleRemovalPuchaseConfirmedSignal.Dispatch(EntityType);
        }
    }
}
