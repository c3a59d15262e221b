/*
 * Turns a purchase record into a two-field row, type name then timestamp text, in the column order
 * the purchase model's row constructor reads back.
 */
using jalnemex.strategy.serialization;

namespace jalnemex.strategy.shield {
    public class ShieldPurchaseMutableModelSerializer : ISerializer<ShieldPurchaseMutableModel, string[]> {
        public string[] Serialize(ShieldPurchaseMutableModel instance) {
            return new string[] {
                instance.ShieldType.ToString(), instance.LastPurchaseTimestamp.ToString()
            };
        }
    }
}
