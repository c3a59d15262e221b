/*
 * One entry of the player's stash: pack type, currency, value per pack and owned count.
 */
using jalnemex.strategy.currency;

namespace jalnemex.strategy.playerStash
{
    public class StashItem
    {
        public StashType Type;
        public CurrencyType Currency;
        public int Value;
        public int Amount;
    }
}
