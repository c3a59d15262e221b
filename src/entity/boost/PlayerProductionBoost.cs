/*
 * Records when a production boost started for an entity and serializes the entity ID and start
 * time; the boost's end is computed from a duration the caller passes in.
 */
namespace jalnemex.strategy.entity.boost
{
    using System;
    using Assets.Scripts.serialization.universal;
    using jalnemex.core;
    using LitJson;

    public class PlayerProductionBoost : IHaveID
    {
        public DateTime BoostStartTimestamp;
        public int ID { get; set; }

        public int EntityID;

        /// <summary>
        /// The duration is in hours and may be fractional: a start of 10:00 with boostTime 1.5 ends
        /// at 11:30.
        /// </summary>
        public DateTime GetBoostEndTime(float boostTime)
        {
            return BoostStartTimestamp.Add(TimeSpan.FromHours(boostTime));
        }
    }

    public class PlayerProductionBoostSerializer : ISerializer<PlayerProductionBoost>
    {
        public void Serialize(PlayerProductionBoost value, JsonData jsonData)
        {
            jsonData["EntityID"] = value.EntityID;
            // The start time is written with DateTime.ToString(), which uses the current culture's
            // default format; ID is neither written nor read.
            jsonData["StartTime"] = value.BoostStartTimestamp.ToString();
        }

        public PlayerProductionBoost Deserialize(JsonData jsonData)
        {
            return new PlayerProductionBoost
            {
                EntityID = jsonData.GetByKey("EntityID").TryInt(),
                BoostStartTimestamp = jsonData.GetByKey("StartTime").TryDateTime()
            };
        }
    }
}
