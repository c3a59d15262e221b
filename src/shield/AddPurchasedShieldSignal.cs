/*
 * Signal type carrying the ShieldType that was bought.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.shield
{
	public class AddPurchasedShieldSignal : Signal<ShieldType>
	{
	}
}
