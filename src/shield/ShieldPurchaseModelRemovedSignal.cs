/*
 * Signal type with no payload, sent once for each expired purchase record.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.shield
{
	public class ShieldPurchaseModelRemovedSignal : Signal
	{
	}
}
