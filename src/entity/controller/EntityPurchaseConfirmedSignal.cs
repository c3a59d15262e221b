/*
 * Strange signal type whose listeners receive a single int per dispatch.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.controller
{
	public class EntityPurchaseConfirmedSignal : Signal<int>
	{
	}
}
