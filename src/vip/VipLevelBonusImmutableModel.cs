/*
 * Holds one VIP level's bonuses as a map from bonus type to amount, filled by VipBonusSerializer.
 */
using System.Collections.Generic;
using jalnemex.core;

namespace jalnemex.strategy.vip
{
	public class VipLevelBonusImmutableModel : IHaveID
	{
		public int Level { get; set; }
		public int ID { get; set; }
		public Dictionary<VipBonusType, int> Bonuses;
	}
}
