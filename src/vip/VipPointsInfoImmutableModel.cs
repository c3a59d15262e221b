/*
 * Describes one point pack: its type, display texts, the ruby price VipController charges, and the
 * Points added on activation.
 */
using jalnemex.core;

namespace jalnemex.strategy.vip
{
	public class VipPointsInfoImmutableModel : IHaveID
	{
		public VipPointType VipPointType { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public int Price { get; set; }
		public int Points { get; set; }
		public int ID { get; set; }
	}
}
