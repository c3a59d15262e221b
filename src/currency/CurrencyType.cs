/*
 * Currency kinds where Speedup1 to Speedup10 take the values 6 to 15, VipPoints is 16, and
 * VipPoint1 to VipPoint8 take 17 to 24.
 */
namespace jalnemex.strategy.currency
{
    public enum CurrencyType
    {
        None,
        Water,
        Gold,
        Ruby,
        Gasoline,
        Experience,
        Speedup1,
        Speedup2,
        Speedup3,
        Speedup4,
        Speedup5,
        Speedup6,
        Speedup7,
        Speedup8,
        Speedup9,
        Speedup10,
        VipPoints,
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
