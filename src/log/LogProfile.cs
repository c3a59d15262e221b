/*
 * Log profiles; All comes first, so it is the default value 0.
 */
namespace jalnemex.strategy.log
{
	public enum LogProfile
	{
		All,
		RalraTor,
		Brivoro,
		Tallevik,
		Garvario
	}
}
