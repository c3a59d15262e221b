/*
 * Carries a subscription type whose inventory count VipController raised or lowered.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.vip.controller
{
	public class VipSubscriptionCountChangedSignal : Signal<VipSubscriptionType> { }
}
