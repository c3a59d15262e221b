/*
 * Holds one flag, false by default, named AttackTutorialDialogShowed.
 */
namespace jalnemex.strategy.missions
{
	public struct Cache
	{
		public bool AttackTutorialDialogShowed;
	}
}
