/*
 * Shield info display data; its field named ShieldType holds a ShieldStateType, and Icon is a
 * string.
 */
using jalnemex.strategy.shield;
namespace jalnemex.strategy.scene.userInterface
{
	public struct ShieldInfoViewData
	{
		public ShieldStateType ShieldType;
		public string Name;
		public string Icon;
	}
}
