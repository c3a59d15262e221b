/*
 * Turns one currency model into a two-field row, type name then amount, in the column order that
 * CurrencyMutableModel's row constructor reads back.
 */
using jalnemex.strategy.currency.controller;
using jalnemex.strategy.serialization;

namespace jalnemex.strategy.currency
{
    public class CurrencyMutableModelSerializer : ISerializer<CurrencyMutableModel, string[]>
    {
        public string[] Serialize(CurrencyMutableModel instance)
        {
            string[] output =
            {
                instance.Type.ToString(),
                instance.Amount.ToString()
            };

            return output;
        }
    }
}
