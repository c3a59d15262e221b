/*
 * Payload-free signal that starts the special-currency match purchase.
 */
namespace jalnemex.strategy.purchases.controller
{
    public class BeginMatchSpecialCurrencyPurchaseSignal : strange.extensions.signal.impl.Signal
    {
        public BeginMatchSpecialCurrencyPurchaseSignal() : base()
        {
        }
    }
}
