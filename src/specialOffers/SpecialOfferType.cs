/*
 * Categories of special offer; General is value 0 and so the default.
 */
namespace jalnemex.strategy.specialOffers {
    public enum SpecialOfferType {
        General,
        Speedup,
        Builder,
        ResourcesGold,
        ResourcesWater,
        ResourcesRuby,
        Vip
    }
}
