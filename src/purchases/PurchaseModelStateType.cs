/*
 * Purchase model states by threshold, valued from None at 0 up to Full at 6.
 */
namespace jalnemex.strategy.purchases
{
	public enum PurchaseModelStateType
	{
		None,
		Empty,
		BelowFirstThreshold,
		BelowSecondThreshold,
		BelowThirdThreshold,
		AboveThirdThreshold,
		Full
	}
}
