/*
 * Carries the new VIP level, sent by VipController whenever the level changes.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.vip.controller
{
	public class VipLevelUpSignal : Signal<int> {}
}
