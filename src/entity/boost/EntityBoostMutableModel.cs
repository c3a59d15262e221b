/*
 * Record of a running boost: an entity ID and the local time the boost started. It is created with
 * DateTime.Now or parsed from a saved row. The end time is the start plus the given hours, and the
 * time left is the end minus now in seconds, which goes negative once the boost is over.
 */
using System;

namespace jalnemex.strategy.entity.boost
{
    public class EntityBoostMutableModel
    {
        enum EntryColumns
        {
            ID = 0,
            BoostStartTimestamp = 1,
        }

        public DateTime BoostStartTimestamp;

        public EntityBoostMutableModel(int id)
        {
            ID = id;
            BoostStartTimestamp = DateTime.Now;   
        }

        public EntityBoostMutableModel(string[] entry)
        {
            ID = int.Parse(entry[(int)EntryColumns.ID]);
            // If parsing fails, TryParse sets the timestamp to DateTime.MinValue, so the boost
            // reads as long expired.
            DateTime.TryParse(entry[(int)EntryColumns.BoostStartTimestamp], out BoostStartTimestamp);
        }

        public int ID { get; private set; }

        /// <summary>
        /// Example: start 10:00, boostTime 2, now 11:30 gives 1800 seconds; at 12:30 it gives
        /// -1800.
        /// </summary>
        public float GetBoostDurationTimeLeftInSeconds(float boostTime)
        {
            return (float)(GetBoostEndTime(boostTime) - DateTime.Now).TotalSeconds;
        }

        // can be in the past, which means boost is over.
        public DateTime GetBoostEndTime(float boostTime)
        {
            return BoostStartTimestamp.Add(TimeSpan.FromHours(boostTime));
        }
    }
}
