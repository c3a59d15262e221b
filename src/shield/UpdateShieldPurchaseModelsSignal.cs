using strange.extensions.signal.impl;

namespace jalnemex.strategy.shield
{
	/// <summary>
	/// Signal type with no payload that triggers the expiry sweep of purchase records.
	/// </summary>
	public class UpdateShieldPurchaseModelsSignal : Signal
	{
	}
}
