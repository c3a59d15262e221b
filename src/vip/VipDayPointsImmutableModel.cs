/*
 * Holds a Day number and its AwardPoints along with an ID. ToString prints both, separated by a
 * space.
 */
using System;
using jalnemex.core;

namespace jalnemex.strategy.vip
{
	public class VipDayPointsImmutableModel : IHaveID
	{
		public int Day { get; set; }

		public int AwardPoints { get; set; }

		public int ID { get; set; }

		public override string ToString()
		{
			return String.Format("{0} {1}", Day, AwardPoints);
		}
	}
}
