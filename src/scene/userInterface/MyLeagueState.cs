/*
 * League view states Top, Leagues and Promotion; Top is the default 0.
 */
namespace jalnemex.strategy.scene.userInterface
{
	public enum MyLeagueState
	{
		Top,
		Leagues,
		Promotion
	}
}
