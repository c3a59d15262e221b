/*
 * Entity statistics, from None at 0 through TrainingTime at 16; water and gold each have
 * production rate, capacity and storage capacity entries.
 */
namespace jalnemex.strategy.scene.userInterface
{
	public enum EntityStatisticType
	{
		None,
		Hitpoints,
		Damage,
		DamagePerSecond,
		WaterPumpProductionRate,
		WaterPumpCapacity,
		WaterStorageCapacity,
		GoldMineProductionRate,
		GoldMineCapacity,
		GoldStorageCapacity,
		TotalTroopCapacity,
		SpringCapacity,
		RearmCost,
		AreaOfEffect,
		TrainingGoldCost,
		TrainingWaterCost,
		TrainingTime
	}
}
