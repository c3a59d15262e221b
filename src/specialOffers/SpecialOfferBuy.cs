using strange.extensions.signal.impl;

namespace jalnemex.strategy.specialOffers
{
    /// <summary>
    /// Dispatched with the offer ID when the player asks to buy an offer.
    /// </summary>
    public class SpecialOfferBuy : Signal<string>
    {
    }
}
