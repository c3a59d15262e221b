/*
 * Pairs an EntityType with a CurrencyType; a default instance holds both enums at 0.
 */
using jalnemex.strategy.currency;
namespace jalnemex.strategy.entity.storage
{
	public struct StorageTypeEntry
	{
		public EntityType EntityType;
		public CurrencyType CurrencyType;
	}
}
