/*
 * Signal type with no payload, sent after the active shield is cleared.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.shield
{
	public class ShieldRemovedSignal : Signal
	{
	}
}
