/*
 * Argument-free signal sent when VipController flips VipStatusModel.Active either way.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.vip.controller
{
	public class VipSubscriptionStateChangedSignal : Signal { }
}
