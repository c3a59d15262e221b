/*
 * Carries a point type whose inventory count VipController raised or lowered.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.vip.controller
{
	public class VipPointsTypeChangedSignal : Signal<VipPointType> {}
}
