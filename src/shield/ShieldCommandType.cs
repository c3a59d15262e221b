/*
 * Shield commands; ToShield is 1 while ShieldStateType.Shield is 2, so values differ.
 */
namespace jalnemex.strategy.shield
{
	public enum ShieldCommandType
	{
		ToNone,
		ToShield,
		ToGuard
	}
}
