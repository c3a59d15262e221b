/*
 * Read-only dictionary from int keys to lists of 2D offsets, tagged with an ID and an entity type.
 */
using System.Collections.Generic;
using UnityEngine;
using jalnemex.core.collections;

namespace jalnemex.strategy.entity.projectile {
	public class ProjectileOffsetData : ReadOnlyDictionary<int,List<Vector2>>, jalnemex.core.IHaveID {
		public EntityType EntityType;
		
		public int ID { get; set; }
		
		public ProjectileOffsetData (IList<int> keys, IList<List<Vector2>> values) : base (keys, values) {
			
		}
	}
}
