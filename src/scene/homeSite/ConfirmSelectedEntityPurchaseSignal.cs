/*
 * Signal with no payload that asks to confirm buying the selected entity.
 */
using jalnemex.strategy.scene.homesite;

namespace jalnemex.strategy.scene.homesite
{
	public class ConfirmSelectedEntityPurchaseSignal : strange.extensions.signal.impl.Signal
	{
	}
}
