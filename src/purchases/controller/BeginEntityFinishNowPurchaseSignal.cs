/*
 * Begin-purchase signal whose payload is the entity ID to finish now.
 */
namespace jalnemex.strategy.purchases.controller
{
    public class BeginEntityFinishNowPurchaseSignal : BeginPurchaseSignal<int>
    {
    }
}
