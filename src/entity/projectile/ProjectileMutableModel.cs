/*
 * Runtime state of one fired projectile: its ID, level and owning entity ID, the source and target
 * entities with their coordinates, current state, total travel time, and spawn and damage times.
 * ToString shows only ID and state.
 */
using UnityEngine;

namespace jalnemex.strategy.entity.projectile {
	public class ProjectileMutableModel : jalnemex.core.IHaveID {
		public int                 ID { get; set; }
		public Vector3             OriginCoordinates;
		public Vector3             TargetCoordinates;
		
		public int                 Level { get; set; }
		public int          EntityID { get; set; }
		public jalnemex.strategy.core.GameEntity   Source;
		public jalnemex.strategy.core.GameEntity   Target;
		public ProjectileStateType StateType { get; set; }
		public float TotalTravelTime;
		
		public System.DateTime DamageTimestamp { get; set; }
		public System.DateTime SpawnTimestamp { get; set; }
		
		public override string ToString () {
			return string.Format ("{0} {1}", ID, StateType);
		}
	}
}
