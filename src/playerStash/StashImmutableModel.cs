/*
 * Configuration row for one purchasable stash pack: its type, texts, ruby price, currency and
 * value.
 */
using jalnemex.core;
using jalnemex.strategy.currency;

namespace jalnemex.strategy.playerStash
{
    public class StashImmutableModel : IHaveID
    {
        public StashType Type;
        public string Name;
        public string Description;
        public int Price;
        public CurrencyType Currency;
        public int Value;

        public int ID { get; set; }
    }
}
