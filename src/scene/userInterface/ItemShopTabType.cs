/*
 * Item shop tabs: None at 0, then SpeedUp, Vip, Gold, Water and Ruby.
 */
namespace jalnemex.strategy.scene.userInterface
{
	public enum ItemShopTabType
	{
		None,
		SpeedUp,
		Vip,
		Gold,
		Water,
		Ruby
	}
}
