/*
 * Holds one obstacle's state and the timestamp that removal times count from. A new obstacle
 * starts Idle with DateTime.MinValue, while a loaded one is read from a CSV row of ID, state and
 * timestamp. The end of a removal is Timestamp plus the removal duration: with Timestamp 12:00:00
 * and 90 seconds, it ends at 12:01:30.
 */
using System;
using jalnemex.strategy.http;
using jalnemex.strategy.strings;
using UnityEngine;

namespace jalnemex.strategy.entity.obstacle
{
	public class ObstacleMutableModel
	{
        #region Properties

        public int ID { get; private set; }
        public ObstacleStateType StateType;
		public DateTime Timestamp;
		#endregion
		public ObstacleMutableModel (int id)
		{
			ID = id;
			StateType = ObstacleStateType.Idle;
			Timestamp = DateTime.MinValue;
		}

		private enum EntryColumns
		{
			ID = 0,
			StateType = 1,
			TimeStamp = 2,
		}

        public ObstacleMutableModel(string[] entry, EnumParser parser)
        {
            ID = int.Parse(entry[(int)EntryColumns.ID]);
            StateType = parser.GetEnumElementFromName<ObstacleStateType>(entry[(int)EntryColumns.StateType]);
            // When the text does not parse, DateTime.TryParse sets Timestamp to DateTime.MinValue
            // and no exception is thrown.
            DateTime.TryParse(entry[(int)EntryColumns.TimeStamp], out Timestamp);
        }

        public DateTime GetObstacleRemovalEndTime(float removalTimeInSeconds)
		{
			return Timestamp.AddSeconds(removalTimeInSeconds);
		}

		/// <summary>
		/// Clamped at 0. At 12:01:00 the example above returns 30, and at 12:02:00 it returns 0.
		/// </summary>
		public float GetObstacleRemovalDurationTimeLeftInSeconds(float removalTimeInSeconds)
		{
			double seconds = (GetObstacleRemovalEndTime(removalTimeInSeconds) - DateTime.Now).TotalSeconds;

			float result = Mathf.Max(0, (float)seconds);

			return result;
		}

		/// <summary>
		/// Unlike the float version this is not clamped, so at 12:02:00 the example above gives
		/// minus 30 seconds.
		/// </summary>
		public TimeSpan GetObstacleRemovalDurationLeftTimespan(float removalTimeInSeconds)
		{
			return GetObstacleRemovalEndTime(removalTimeInSeconds).Subtract(DateTime.Now);
		}




		#region Debug

		public override string ToString()
		{
			return string.Format ("{0} {1} {2}", ID, StateType, Timestamp);
		}
		#endregion Debug
	}
}
