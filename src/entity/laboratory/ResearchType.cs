/*
 * Lists laboratory research categories; None is 0 and the rest count up by one, from ArmyTroop at
 * 1 to AirArmyDamage at 23.
 */
namespace jalnemex.strategy.entity.laboratory
{
	public enum ResearchType
	{
		None = 0,
		ArmyTroop,
		TrainingTime,
		ResourceGold,
		ResourceWater,
		ConstructionTime,
		StorageCapacity,
		BuildingCosts,
		BoostEnhance,
		Walls,
		DefenseHitpoints,
		DefenseDamage,
		HiddenBuildingDamage,
		WinBonus,
		OpponentSelectionCosts,
		PreparationTime,
		ArmyCampCapacity,
		ArmyCosts,
		ArmyResearchTime,
		ArmyHitpoints,
		ArmyDamage,
		MaxLootBonus,
		AllianceDonations,
		AirArmyDamage
	}
}
