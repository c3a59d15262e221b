/*
 * Reads one VipDayPointsImmutableModel from a JSON row, taking Day and AwardPoints through TryInt.
 * ID is left at its default of 0. Writing is not supported, and Serialize always throws
 * NotSupportedException.
 */
using System;
using Assets.Scripts.serialization.universal;
using jalnemex.core;
using LitJson;

namespace jalnemex.strategy.vip
{
    /// <summary>
    /// Converts from Json structure to VipDayPointsImmutableModel
    /// </summary>
    public class VipDayPointsModelCsvSerializer : ISerializer<VipDayPointsImmutableModel>
    {
        /// <summary>
        /// Key names used for lookup. They are static and not readonly, so changing one affects
        /// every instance.
        /// </summary>
        protected static string Day = "Day";
        protected static string AwardPoints = "AwardPoints";

        public void Serialize(VipDayPointsImmutableModel value, JsonData jsonData)
        {
            throw new NotSupportedException();
        }

        public VipDayPointsImmutableModel Deserialize(JsonData jsonData)
        {
            var result = new VipDayPointsImmutableModel
            {
                Day = jsonData.GetByKey(Day).TryInt(),
                AwardPoints = jsonData.GetByKey(AwardPoints).TryInt()
            };

            return result;
        }
    }
}
