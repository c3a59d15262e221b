/*
 * Shop categories: None at 0, then Resources, Army, Defences and Shield.
 */
namespace jalnemex.strategy.scene.userInterface
{
	public enum ShopCategory
	{
		None,
		Resources,
		Army,
		Defences,
		Shield
	}
}
