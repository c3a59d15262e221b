/*
 * Screen kinds EntityInfo and EntityUpgrade; Unknown is the default 0.
 */
namespace jalnemex.strategy.scene.userInterface
{
	public enum ScreenType
	{
		Unknown,
		EntityInfo,
		EntityUpgrade
	}
}
