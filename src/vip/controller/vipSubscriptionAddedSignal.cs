/*
 * Carries the subscription type that VipController just added to the inventory.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.vip.controller
{
	public class VipSubscriptionAddedSignal : Signal<VipSubscriptionType> { }
}
