/*
 * Signal with one int argument for a selected VIP level.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.vip
{
	public class VipLevelSelectedSignal : Signal<int> { }
}
