/*
 * Special-currency side of the match purchase. After confirmation it dispatches the payload-free
 * match confirmed signal.
 */
namespace jalnemex.strategy.purchases.controller
{
    public class BeginMatchSpecialCurrencyPurchaseCommand : BeginSpecialCurrencyPurchaseCommand
    {
        [Inject]
        public MatchPuchaseConfirmedSignal MatchPuchaseConfirmedSignal { get; set; }

        public override void Confirmed()
        {
            MatchPuchaseConfirmedSignal.Dispatch();
        }
    }
}
