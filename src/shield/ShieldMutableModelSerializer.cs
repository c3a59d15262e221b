/*
 * Maps a shield model to and from a JSON object under four fixed keys. The state type is stored as
 * its integer value, and the timestamp and duration are stored as text.
 */
using Assets.Scripts.serialization.universal;
using LitJson;

namespace jalnemex.strategy.shield {
    public class ShieldMutableModelSerializer : ISerializer<ShieldMutableModel> {
        protected const string ShieldStateType = "ShieldStateType";
        protected const string AttackCount = "AttackCount";
        protected const string AvailabilityTimeStamp = "AvailabilityTimeStamp";
        protected const string DurationTimeInHours = "DurationTimeInHours";

        public void Serialize(ShieldMutableModel value, JsonData jsonData)
        {
            // The enum is written as its integer so that Deserialize can cast the number straight
            // back to ShieldStateType.
            jsonData[ShieldStateType] = (int) value.ShieldStateType;
            jsonData[AttackCount] = value.AttackCount;
            jsonData[AvailabilityTimeStamp] = value.AvailabilityTimeStamp.ToString();
            jsonData[DurationTimeInHours] = value.DurationTimeInHours.ToString();
        }

        public ShieldMutableModel Deserialize(JsonData jsonData) {
            var shieldStateType = (ShieldStateType) jsonData[ShieldStateType].TryInt(0);
            var attackCount = jsonData[AttackCount].TryInt(0);
            var durationTimeInHours = jsonData.GetByKey(DurationTimeInHours).TryInt(0);
            var availabilityTimeStamp = jsonData.GetByKey(AvailabilityTimeStamp).TryDateTime();

            // AfterShieldGuardTimeInHours has no key, so the rebuilt model keeps the constructor's
            // default of 1 hour rather than any value the saved model held.
            return new ShieldMutableModel() {ShieldStateType = shieldStateType, AttackCount = attackCount, AvailabilityTimeStamp = availabilityTimeStamp, DurationTimeInHours = durationTimeInHours};
        }
    }
}
