/*
 * Carries the point type whose inventory VipController has just increased.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.vip.controller
{
	public class VipPointsTypeAddedSignal : Signal<VipPointType> { }
}
