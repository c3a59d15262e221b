/*
 * VipPoint1 to VipPoint8 take values 1 to 8, and None 0.
 */
namespace jalnemex.strategy.vip {
    public enum VipPointType {
        None,
        VipPoint1,
        VipPoint2,
        VipPoint3,
        VipPoint4,
        VipPoint5,
        VipPoint6,
        VipPoint7,
        VipPoint8
    }
}
