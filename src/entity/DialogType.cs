/*
 * Values run from None = 0 to DoResearch = 15 in declaration order, and the blank lines group the
 * members without changing their values.
 */
namespace jalnemex.strategy.entity {

	/*
	types of prefabs that will represent dialogs	
	*/
	public enum DialogType
	{
		None,
		EntityConstructing,		
		EntityBoosting,
		EntityUpgrading,
		
		GoldStorageFull,
		WaterStorageFull,
		GoldMineCollectible,
		WaterPumpCollectible,
		
		ArmyTroopResearching,
		ObstacleRemoving,
		
		ArmyCampFull,
		TrainingCenterTrain,
		
		EntityInfo,
		
		Health,

		ArrowHint,
		DoResearch
	}
}
