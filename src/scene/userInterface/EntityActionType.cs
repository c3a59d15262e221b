/*
 * Entity actions, from None at 0 to UpgradeNow at 15, including SelectRow, RotateRow and
 * UpgradeRow.
 */
namespace jalnemex.strategy.scene.userInterface
{
	public enum EntityActionType
	{
		None,
		Info,
		Boost,
		BoostAll,
		Upgrade,
		Collect,
		TrainTroops,
		Research,
		RemoveObstacle,
		Cancel,
		FinishNow,
		SelectRow,
		RotateRow,
		UpgradeRow,
		SpeedUp,
		UpgradeNow
	}
}
