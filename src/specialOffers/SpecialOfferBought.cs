using strange.extensions.signal.impl;

namespace jalnemex.strategy.specialOffers
{
    /// <summary>
    /// Dispatched with the offer ID once a bought offer's contents are granted.
    /// </summary>
    public class SpecialOfferBought : Signal<string>
    {
    }
}
