/*
 * Purchase model commands; each To member equals its state by value, e.g. ToFull and Full are both
 * 6.
 */
namespace jalnemex.strategy.purchases
{
	public enum PurchaseModelCommandType
	{
		None,
		ToEmpty,
		ToBelowFirstThreshold,
		ToBelowSecondThreshold,
		ToBelowThirdThreshold,
		ToAboveThirdThreshold,
		ToFull
	}
}
