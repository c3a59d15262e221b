/*
 * Special-currency side of finish-now purchases. After confirmation it sends the injected entity
 * ID on the same confirmed signal as the regular command.
 */
namespace jalnemex.strategy.purchases.controller
{
    public class BeginEntityFinishNowSpecialCurrencyPurchaseCommand : BeginSpecialCurrencyPurchaseCommand
    {
        [Inject]
        public int EntityID { get; set; }

        [Inject]
        public EntityFinishNowPuchaseConfirmedSignal EntityFinishNowPuchaseConfirmedSignal { get; set; }

        public override void Confirmed()
        {
            EntityFinishNowPuchaseConfirmedSignal.Dispatch(EntityID);
        }
    }
}
