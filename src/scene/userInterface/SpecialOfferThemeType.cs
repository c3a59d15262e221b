/*
 * Special offer themes Red and Blue; Unknown is the default 0.
 */
namespace jalnemex.strategy.scene.userInterface
{
	public enum SpecialOfferThemeType
	{
		Unknown,
		Red,
		Blue
	}
}
