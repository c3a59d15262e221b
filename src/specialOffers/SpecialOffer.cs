using System;
using jalnemex.strategy.scene.userInterface;

namespace jalnemex.strategy.specialOffers
{
    /// <summary>
    /// One bundle offer: its texts and art, its store product, its contents and how long it runs.
    /// An offer is live until it is switched off or expires.
    /// </summary>
    public class SpecialOffer
    {
        public string ID;
        public SpecialOfferType Type;
        public string Title;
        public string Subtitle;
        public string Subtitle2;
        public string ImageUrl;
        public string ImageUrlSmall;
        public string Discount;
        public DateTime ValidUntil;
        /// <summary>
        /// Seconds a super special offer runs once activated; 0 takes the configured time.
        /// </summary>
        public int Duration;
        public SpecialOfferThemeType Theme;
        public SpecialOfferTypes Offers;
        public string StoreIdentifier;
        public string LocalizedPrice;
        public bool Active = true;
    }
}
