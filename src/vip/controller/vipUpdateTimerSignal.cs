/*
 * Argument-free signal that VipController answers by re-syncing the subscription's Active flag.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.vip.controller
{
	public class VipUpdateTimerSignal : Signal { }
}
