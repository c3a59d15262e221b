/*
 * Battle log kinds: None, AttackLogs or DefenseLogs, with None at 0.
 */
namespace jalnemex.strategy.scene.userInterface
{
	public enum BattleLogType
	{
		None,
		AttackLogs,
		DefenseLogs
	}
}
