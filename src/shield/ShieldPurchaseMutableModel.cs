/*
 * Records when a shield type was last bought and derives from it when that type may be bought
 * again. One constructor stamps a new purchase with the current time, and the other rebuilds a
 * record from a text row.
 */
using System;

namespace jalnemex.strategy.shield {
    public class ShieldPurchaseMutableModel {
        private enum EntryColumns {
            Type,
            LastPurchaseTimestamp,
        }

        public ShieldPurchaseMutableModel(ShieldType type) {
            ShieldType = type;
            LastPurchaseTimestamp = DateTime.Now;
        }

        public ShieldPurchaseMutableModel(string[] entry, EnumParser parser) {
            ShieldType = parser.GetEnumElementFromName<ShieldType>(entry[(int) EntryColumns.Type]);
            // If the timestamp text does not parse, TryParse leaves DateTime.MinValue, so the
            // cooldown reads as long over.
            DateTime.TryParse(entry[(int) EntryColumns.LastPurchaseTimestamp], out LastPurchaseTimestamp);
        }

        public ShieldType ShieldType { get; private set; }
        public DateTime LastPurchaseTimestamp;

        public DateTime GetRepurchaseTime(float shieldCooldownInHours) {
            return LastPurchaseTimestamp.AddHours(shieldCooldownInHours);
        }

        public TimeSpan GetShieldRepurchaseTimeSpanLeft(float shieldCooldownInHours) {
            // This goes negative once the cooldown has passed. For example, bought at 10:00 with a
            // 2-hour cooldown, at 13:00 it returns minus one hour.
            return GetRepurchaseTime(shieldCooldownInHours).Subtract(DateTime.Now);
        }
    }
}
