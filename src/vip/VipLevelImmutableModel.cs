/*
 * Pairs a VIP level with its Points value and an ID. ToString prints Level, then Points.
 */
using System;
using jalnemex.core;

namespace jalnemex.strategy.vip
{
	public class VipLevelImmutableModel : IHaveID
	{
		public int Level { get; set; }

		public int Points { get; set; }

		public int ID { get; set; }

		public override string ToString()
		{
			return String.Format("{0} {1}", Level, Points);
		}
	}
}
