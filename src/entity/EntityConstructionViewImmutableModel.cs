/*
 * Holds an entity type, its prefab path and an ID for construction views.
 */
using jalnemex.core;

namespace jalnemex.strategy.entity
{
	public class EntityConstructionViewImmutableModel : IHaveID
	{
		public int ID { get; set; }

		public string PrefabPath;
		public EntityType Type;
    }
}
