/*
 * Battle site commands; the first five equal BattleSiteStateType by value, and ToNext at 5 has no
 * matching state.
 */
namespace jalnemex.strategy.scene.battlesite
{
	public enum BattleSiteCommandType
	{
		ToNone,
		ToLoading,
		ToPreparation,
		ToBattle,
		ToBattleEnd,
		ToNext
	}
}
