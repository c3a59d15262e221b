/*
 * Signal with no payload that asks to apply the single-selection reposition.
 */
using jalnemex.strategy.scene.homesite;

namespace jalnemex.strategy.scene.homesite
{
	public class ApplySelectedEntityViewRepositionSignal : strange.extensions.signal.impl.Signal
	{
	}
}
