/*
 * Signal carrying the entity ID whose collector product should be discarded.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.collector
{
	public class DiscardCollectorProductSignal : Signal<int>
	{
	}
}
