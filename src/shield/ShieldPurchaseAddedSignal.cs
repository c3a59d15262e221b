/*
 * Signal type with no payload, sent after a purchase record is handled.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.shield
{
	public class ShieldPurchaseAddedSignal : Signal
	{
	}
}
