/*
 * Subscription tiers Vip1 to Vip5 take values 1 to 5; None is 0.
 */
namespace jalnemex.strategy.vip {
    public enum VipSubscriptionType {
        None,
        Vip1,
        Vip2,
        Vip3,
        Vip4,
        Vip5
    }
}
