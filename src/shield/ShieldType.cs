/*
 * Shield kinds, valued from None at 0 to TwentyHour at 8.
 */
namespace jalnemex.strategy.shield
{
	public enum ShieldType
	{
		None,
		TwoHourGuard,
		OneDayShield,
		TwoDayShield,
		OneWeekShield,
		TenHour,
		FourteenHour,
		SixteenHour,
		TwentyHour
	}
}
