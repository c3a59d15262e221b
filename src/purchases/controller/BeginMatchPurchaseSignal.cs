/*
 * Begin-purchase signal for a match purchase, which has no payload.
 */
namespace jalnemex.strategy.purchases.controller
{
    public class BeginMatchPurchaseSignal : BeginPurchaseSignal
    {
    }
}
