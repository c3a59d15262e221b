/*
 * Relays a match purchase that carries no payload. Confirmed dispatches the match confirmed
 * signal, and BeginSpecialCurrencyPurchase starts the special-currency path.
 */
namespace jalnemex.strategy.purchases.controller
{
    public class BeginMatchPurchaseCommand : BeginPurchaseCommand
    {
        [Inject]
        public MatchPuchaseConfirmedSignal MatchPuchaseConfirmedSignal { get; set; }

        [Inject]
        public BeginMatchSpecialCurrencyPurchaseSignal BeginMatchSpecialCurrencyPurchaseSignal { get; set; }

        public override void Confirmed()
        {
            MatchPuchaseConfirmedSignal.Dispatch();
        }
        public override void BeginSpecialCurrencyPurchase()
        {
            BeginMatchSpecialCurrencyPurchaseSignal.Dispatch();
        }
    }
}
