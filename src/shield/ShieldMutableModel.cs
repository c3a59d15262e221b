/*
 * Holds the live shield state: a state type, attack count, duration, guard time and a timestamp
 * until which the shield lasts. TimeLeft counts down to that timestamp. AddShieldTime and
 * RemoveShieldTime move the timestamp, and ResetShield pins it to the present.
 */
using System;

namespace jalnemex.strategy.shield {
    public class ShieldMutableModel {
        public DateTime AvailabilityTimeStamp;

        public ShieldMutableModel() {
            // The guard time is not serialized, so every instance, including deserialized ones,
            // starts with this one-hour value.
            AfterShieldGuardTimeInHours = 1;
        }

        public ShieldStateType ShieldStateType { get; set; }
        public int AttackCount { get; set; }
        public int DurationTimeInHours { get; set; }
        public float AfterShieldGuardTimeInHours { get; set; }

        public TimeSpan TimeLeft {
            // Clamped at zero, so any timestamp already in the past reads as no time left. This
            // includes the default DateTime of a model whose timestamp was never set.
            get { return AvailabilityTimeStamp > DateTime.Now ? AvailabilityTimeStamp.Subtract(DateTime.Now) : TimeSpan.Zero; }
        }

        public void AddShieldTime(float timeInHours) {
            AvailabilityTimeStamp = AvailabilityTimeStamp.AddHours(timeInHours);
        }

        public void RemoveShieldTime(float timeInHours) {
            AvailabilityTimeStamp = AvailabilityTimeStamp.AddHours(-timeInHours);
        }

        public void ResetShield() {
            AvailabilityTimeStamp = DateTime.Now;
            AttackCount = 0;
        }

        public override string ToString() {
            return string.Format("{0} {1}", ShieldStateType, AvailabilityTimeStamp);
        }
    }
}
