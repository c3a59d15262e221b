/*
 * Battle site states in order, from None at 0 through BattleEnd at 4.
 */
namespace jalnemex.strategy.scene.battlesite
{
	public enum BattleSiteStateType
	{
		None,
		Loading,
		Preparation,
		Battle,
		BattleEnd
	}
}
