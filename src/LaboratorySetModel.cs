using System.Collections.Generic;
using jalnemex.strategy.entity;

public class LaboratorySetModel
{
	/// <summary>
	/// Entity types counted as laboratories, compared with the entity type comparer.
	/// </summary>
	public static HashSet<EntityType> EntityTypes = new HashSet<EntityType>(EntityTypeEqualityComparer.Default)
	{
		EntityType.ArmyLaboratory
    };
}
