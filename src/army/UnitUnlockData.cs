/*
 * Entity types unlocked at a given level, keyed by ID.
 */
using System.Collections.Generic;
using jalnemex.core;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.army
{
	public class UnitUnlockData : IHaveID
	{
		public int ID { get; set; }

		public IList<EntityType> Units;

		public int Level;
	}
}
