/*
 * Per-entity upgrade level record, which ArmyUnitTimeUpgradeMutableModelSerializer saves under the
 * keys ID, EntityId and Level.
 */
using jalnemex.core;

namespace jalnemex.strategy.army
{
	public class ArmyUnitTimeUpgradeMutableModel : IHaveID, IHaveEntityID
	{
		public int ID { get; set; }
		
		public int EntityId { get; set; }
		
		public int Level { get; set; }
	}
}
