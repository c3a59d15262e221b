using strange.extensions.signal.impl;

namespace jalnemex.strategy.specialOffers
{
    /// <summary>
    /// Dispatched with a super special offer when its type is activated.
    /// </summary>
    public class SpecializedOfferActivatedSignal : Signal<SpecialOffer>
    {
    }
}
