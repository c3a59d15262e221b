/*
 * Pairs an ID with an integer amount offloaded for it.
 */
namespace jalnemex.strategy.entity.collector
{
	public struct OffloadedAmount
	{
		public int ID;
		public int Amount;
	}
}
