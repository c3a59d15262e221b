/*
 * Signal with no payload that asks to apply the multi-selection reposition.
 */
using jalnemex.strategy.scene.homesite;

namespace jalnemex.strategy.scene.homesite
{
	public class ApplySelectedEntityViewsRepositionSignal : strange.extensions.signal.impl.Signal
	{
	}
}
