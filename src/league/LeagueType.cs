/*
 * Leagues in order, from None at 0 and Bronze at 1 up to Titan at 10.
 */
namespace jalnemex.strategy.league
{
	public enum LeagueType
	{
		None,
		Bronze,
		Silver,
		Gold,
		Platinum,
		Crystal,
		Ruby,
		Diamond,
		Master,
		Champion,
		Titan
	}
}
