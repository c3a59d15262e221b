/*
 * Pairs an entity ID with its entity type.
 */
namespace jalnemex.strategy.entity
{
	public class EntityObject
	{
		public int EntityID;
		public EntityType EntityType;
	}
}
