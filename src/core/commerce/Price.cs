using jalnemex.strategy.currency;

namespace jalnemex.strategy.core.commerce
{
    /// <summary>
    /// An amount of one currency.
    /// </summary>
    public struct Price
    {
        public int Amount;
        public CurrencyType Type;

        /// <summary>
        /// No amount of no currency (CurrencyType.None).
        /// </summary>
        public static Price Empty { get { return default(Price); } }
    }
}
