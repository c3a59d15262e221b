/*
 * Holds one currency's type and a changeable amount. It is built either directly or from a parsed
 * CSV row, and the row's column order matches what CurrencyMutableModelSerializer writes.
 */
using jalnemex.strategy.currency;

namespace jalnemex.strategy.currency
{
    public class CurrencyMutableModel
    {
        private enum EntryColumns
        {
            Type,
            Amount
        }

        public CurrencyMutableModel(CurrencyType type, int amount)
        {
            Type = type;
            Amount = amount;
        }

        /// <summary>
        /// Column 0 holds the enum name and column 1 the amount. int.Parse throws if the amount is
        /// not an integer.
        /// </summary>
        public CurrencyMutableModel(string[] entry, EnumParser parser)
        {
            Type = parser.GetEnumElementFromName<CurrencyType>(entry[(int)EntryColumns.Type]);
            Amount = int.Parse(entry[(int)EntryColumns.Amount]);
        }

        public CurrencyType Type { get; private set; }
        public int Amount { get; set; }

        public override string ToString()
        {
            return string.Format("{0} {1}", Type, Amount);
        }
    }
}
