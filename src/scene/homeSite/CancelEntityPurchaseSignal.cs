/*
 * Signal with no payload that asks to cancel the current entity purchase.
 */
using jalnemex.strategy.scene.homesite;

namespace jalnemex.strategy.scene.homesite
{
	public class CancelEntityPurchaseSignal : strange.extensions.signal.impl.Signal
	{
	}
}
