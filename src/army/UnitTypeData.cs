/*
 * Current level of one entity type, keyed by ID.
 */
using jalnemex.core;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.army
{
	public class UnitTypeData : IHaveID
	{

		public int ID { get; set; }

		public EntityType EntityType;

		public int Level;
	}
}
