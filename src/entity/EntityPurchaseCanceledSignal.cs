/*
 * Strange signal type whose listeners receive a single int per dispatch.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity
{
	public class EntityPurchaseCanceledSignal : Signal<int>
	{
	}
}
