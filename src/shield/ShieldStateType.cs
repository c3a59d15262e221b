/*
 * Shield states None, Guard and Shield, valued 0 to 2.
 */
namespace jalnemex.strategy.shield
{
	public enum ShieldStateType
	{
		None,
		Guard,
		Shield
	}
}
